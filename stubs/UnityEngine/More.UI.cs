// Additions to the UnityEngine stand-in that the UI files need: AnimationCurve.RemoveKey.
using System.Linq;

namespace UnityEngine
{
	public partial class AnimationCurve
	{
		public void RemoveKey(int index)
		{
			keys = keys.Where((key, i) => i != index).ToArray();
		}
	}
}
