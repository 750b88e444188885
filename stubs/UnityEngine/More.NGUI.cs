// Additions to the UnityEngine stand-in that the NGUI callers need: Unity 4's collider shortcut.
namespace UnityEngine
{
	public partial class Component
	{
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public partial class GameObject
	{
		public Collider collider { get { return GetComponent<Collider>(); } }
	}
}
