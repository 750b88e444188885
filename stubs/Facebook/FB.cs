// Stand-in for the Facebook SDK's FB (Facebook.Unity): the app-activation event goes to the log.
namespace Facebook.Unity
{
	public static class FB
	{
		public static void ActivateApp()
		{
			UnityEngine.Debug.Log("Facebook: app activated");
		}
	}
}
