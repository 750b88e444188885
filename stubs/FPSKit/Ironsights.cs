// Stand-in for the FPS kit's Ironsights (aiming down the sights; it tells whether the held weapon reloads).
using UnityEngine;

public class Ironsights : MonoBehaviour
{
	public bool reloading = false;
}
