// Additions to the UnityEngine stand-in that the claw game's world needs: the Animator type.
namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
	}
}
