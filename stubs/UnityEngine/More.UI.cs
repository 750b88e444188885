// Additions to the UnityEngine stand-in that the UI files need: Unity 4's animation shortcut and AnimationCurve.RemoveKey.
using System.Linq;

namespace UnityEngine
{
	public partial class GameObject
	{
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public partial class AnimationCurve
	{
		public void RemoveKey(int index)
		{
			keys = keys.Where((key, i) => i != index).ToArray();
		}
	}
}
