// Stand-in for the Facebook SDK's FB (Facebook.Unity): a plain account that signs in when asked and stays signed in
// on the device (PlayerPrefs, as the SDK keeps its token); feed shares are posted; an app request goes to the friends
// named, else to the friends the dialog lists (Friends: none unless a test names some), and with no one to send to it
// is cancelled. Answers come on a later frame, as the SDK's do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IShareResult : IResult { }

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}

	internal class Result : ILoginResult, IShareResult, IAppRequestResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }
	}

	public static class FB
	{
		private const string LOGGED_IN_KEY = "Facebook.Unity.LoggedIn";
		private static int s_requests;

		/// The friends the request dialog lists; a test alone may name some.
		public static List<string> Friends = new List<string>();

		public static bool IsLoggedIn { get { return PlayerPrefs.GetInt(LOGGED_IN_KEY, 0) != 0; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			SdkCallbacks.post(() => onInitComplete());
		}

		public static void ActivateApp()
		{
			Debug.Log("Facebook: app activated");
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			PlayerPrefs.SetInt(LOGGED_IN_KEY, 1);
			SdkCallbacks.post(() => callback(new Result()));
		}

		public static void LogOut()
		{
			PlayerPrefs.DeleteKey(LOGGED_IN_KEY);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			Result result = IsLoggedIn ? new Result() : new Result { Error = "Not logged in" };
			if (result.Error == null) Debug.Log("Facebook: posted \"" + linkName + "\": " + linkDescription);
			SdkCallbacks.post(() => callback(result));
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			List<string> sent = (to ?? Friends).ToList();
			Result result = !IsLoggedIn ? new Result { Error = "Not logged in" } : sent.Count == 0 ? new Result { Cancelled = true } : new Result { RequestID = (++s_requests).ToString(), To = sent };
			SdkCallbacks.post(() => callback(result));
		}
	}
}
