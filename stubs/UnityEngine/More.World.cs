// Additions to the UnityEngine stand-in that the claw game's world needs: Unity 4's rigidbody shortcut and Animator.
namespace UnityEngine
{
	public partial class Component
	{
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public partial class GameObject
	{
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public partial class Animator : Behaviour
	{
	}
}
