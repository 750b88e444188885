// Stand-in for the Unity members the zombie mode's play side uses beyond the core: the NavMesh agent and obstacle
// (a straight path, no navigation mesh), a transform's matrix and child count, and the UnityEngine.UI namespace.
namespace UnityEngine
{
	// A 4x4 transformation matrix, kept as its four columns.
	public partial struct Matrix4x4
	{
		public Vector4 column0, column1, column2, column3;

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			Matrix4x4 m;
			Vector3 x = rotation * new Vector3(scale.x, 0f, 0f), y = rotation * new Vector3(0f, scale.y, 0f), z = rotation * new Vector3(0f, 0f, scale.z);
			m.column0 = new Vector4(x.x, x.y, x.z, 0f);
			m.column1 = new Vector4(y.x, y.y, y.z, 0f);
			m.column2 = new Vector4(z.x, z.y, z.z, 0f);
			m.column3 = new Vector4(position.x, position.y, position.z, 1f);
			return m;
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			Vector4 r = column0 * p.x + column1 * p.y + column2 * p.z + column3;
			return new Vector3(r.x, r.y, r.z);
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			Vector4 r = column0 * p.x + column1 * p.y + column2 * p.z + column3;
			float w = r.w == 0f ? 1f : r.w;
			return new Vector3(r.x / w, r.y / w, r.z / w);
		}
	}

	public partial class Transform
	{
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }
		public int GetChildCount() { return childCount; }
	}
}

namespace UnityEngine.AI
{
	// The agent walks straight at its destination at speed units a second, turning at angularSpeed degrees a
	// second; it has a path until it gets there. (A MonoBehaviour here, so the frame loop moves it.)
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float stoppingDistance = 0f;
		public Vector3 destination { get; private set; }
		public bool hasPath { get; private set; }
		// Paths are found at once here, so none is ever pending.
		public bool pathPending { get { return false; } }

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = Vector3.Distance(transform.position, target) > stoppingDistance;
			return true;
		}

		public void ResetPath()
		{
			hasPath = false;
		}

		public void ActivateCurrentOffMeshLink(bool activated)
		{
		}

		void Update()
		{
			if (!hasPath)
				return;
			Vector3 dir = destination - transform.position;
			dir.y = 0f;
			if (dir.sqrMagnitude > 0f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * Time.deltaTime);
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
			if (Vector3.Distance(transform.position, destination) <= stoppingDistance + 0.001f)
				hasPath = false;
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public float radius = 0.5f;
		public float height = 2f;
		public bool carving = false;
	}
}

namespace UnityEngine.UI
{
	// Unity's UI layout group marker; the files name the namespace, the game's UI itself is NGUI.
	public interface ILayoutElement
	{
	}
}
