// Stand-in for the Unity members the zombie mode's data and lobby side uses beyond the core: the iPhone generations
// and a force applied at a point.
namespace UnityEngine
{
	public enum iPhoneGeneration
	{
		Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen,
		iPad2Gen, iPhone4S, iPad3Gen, iPhone5, iPodTouch5Gen, iPadMini1Gen, iPad4Gen, iPhone5C, iPhone5S, iPadAir1,
		iPadMini2Gen, iPhone6, iPhone6Plus, iPadMini3Gen, iPadAir2, iPhone6S, iPhone6SPlus, iPadPro1Gen, iPadMini4Gen,
		iPhoneUnknown = 10001, iPadUnknown = 10002, iPodTouchUnknown = 10003
	}

	public partial class Rigidbody
	{
		// The force moves the body as AddForce does and turns it about its position.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}
	}
}
