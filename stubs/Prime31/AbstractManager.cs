// Stand-in for Prime31's AbstractManager, the MonoBehaviour base of its plugins' event managers.
using UnityEngine;

namespace Prime31
{
	public abstract class AbstractManager : MonoBehaviour
	{
	}
}
