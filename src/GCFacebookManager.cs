/*
 * A persistent Unity singleton wrapping the Facebook SDK: it initializes the SDK, logs in and out,
 * shares feed posts and sends app invites, and keeps local caches of friends and pending app
 * requests. Control starts with initialize, whose FB.Init callback on_init_complete loads user
 * data when a session already exists; a successful login reaches the same load_facebook_data path.
 * Results are reported only through static events, each checked for null before it is raised.
 * m_friends and unprocessed_requests are the shared state. create_friend dedupes the friends list
 * by Id, and delete_app_request trims the request list. The editor_* methods build in-memory
 * sample data shaped like Graph responses.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class GCFacebookManager : MonoBehaviour {

	#region Consts + Public Statics

	//these values are dictated by the Facebook SDK
	private const string ID_KEY = "id";
	private const string DATA_KEY = "data";
	private const string FRIENDS_KEY = "friends";
	private const string ERROR_KEY = "error";
	private const string REQUEST_KEY = "request";
	private const string CANCELLED_KEY = "cancelled";
	private const string TO_KEY = "to";

	public const string FACEBOOK_MANAGER_ASSET_DIRECTORY = "Assets/Resources";
	public const string FACEBOOK_MANAGER_ASSET_PATH = "Assets/Resources/GCFacebook.prefab";
	public const string FACEBOOK_MANAGER_NAME = "GCFacebook";

	const string PERMISSION_SAVE_KEY = "GCFace::PermissionRequested";
	const string INVITES_REMAINING_SAVE_KEY = "GCFace::InvitesRemaining";
	private const int MAX_NUMBER_OF_WWW_CALLS = 5;

	#endregion

	#region Singleton Pattern


	static GCFacebookManager s_instance;
	/// <summary>
	/// Lazily resolves the manager: it first finds a scene object named GCFacebook, otherwise it
	/// instantiates the Resources prefab of the same name and renames it so the next Find matches.
	/// It then takes the component, adding it if the prefab lacks one. DontDestroyOnLoad keeps the
	/// object and its caches across scene loads.
	/// </summary>
	public static GCFacebookManager Instance
	{
		get
		{
			if(s_instance == null)
			{
				GameObject manager = GameObject.Find(FACEBOOK_MANAGER_NAME);
				if(manager == null)
				{
					manager = GameObject.Instantiate(Resources.Load(FACEBOOK_MANAGER_NAME)) as GameObject;
					manager.name = FACEBOOK_MANAGER_NAME;
				}
				s_instance = manager.GetComponent<GCFacebookManager>();
				if(s_instance == null)
				{
					s_instance = manager.AddComponent<GCFacebookManager>();
				}
				DontDestroyOnLoad(manager);
			}

			return s_instance;
		}
	}

	#endregion

	#region Developer Flags

	[SerializeField]
	private bool m_fetch_friends;
	[SerializeField]
	private bool m_load_app_requests;

	[SerializeField]
	private int m_max_attempts_to_load_picture = 3;

	#endregion

	#region Members
	
	[SerializeField]
	private Texture2D m_default_user_picture;

	public bool IsInitialized
	{
		get
		{
			return m_is_initialized;
		}
	}

	public bool IsLoggedIn
	{
		get
		{
			return FB.IsLoggedIn;
		}
	}

	public GCFacebookFriend CurrentUser
	{
		get
		{
			return m_current_user;
		}
	}

	private GCFacebookFriend m_current_user;

	/// <summary>
	/// Returns the live list, not a copy, so changes made by callers alter the manager's cache.
	/// </summary>
	public List<GCFacebookFriend> Friends
	{
		get
		{
			return m_friends;
		}
	}

	private List<GCFacebookFriend> m_friends = new List<GCFacebookFriend>();

	public bool FriendsLoaded
	{
		get
		{
			return friends_loaded;
		}
        private set
        {
            friends_loaded = value;
        }
	}

    public bool EnableLocalRequestForUpload
    {
        get
        {
            return enable_local_request_for_upload;
        }
        set
        {
            enable_local_request_for_upload = value;
        }
    }

    [SerializeField]
    private int m_request_check_time_secs = 120;

	// Events
	public static event Action<List<string>, string> on_app_invite_completed_event;
	/// <summary>
	/// Static events, so listeners subscribe on the class and need no Instance reference.
	/// </summary>
	public static event Action<string> on_app_invite_failed_event;
	public static event Action<List<string>, string> on_app_request_completed_event;
	public static event Action<string> on_app_request_failed_event;
	public static event Action<GCFacebookFriend> on_current_user_updated_event;
	public static event Action on_fb_gaining_focus_event;
	public static event Action on_fb_losing_focus_event;
	public static event Action<string> on_feed_post_failed_event;
	public static event Action on_feed_post_successful_event;
	public static event Action<GCFacebookFriend> on_friend_loaded_event;
	public static event Action on_friends_loaded_event;
	public static event Action on_initialize_complete_event;
	public static event Action on_login_attempt_event;
	public static event Action on_login_complete_event;
	public static event Action<string> on_login_failed_event;
	public static event Action on_logout_complete_event;
	public static event Action<List<GCFacebookRequest>> on_requests_completed_event;

	// Member Variables
	private bool friends_loaded;
	private bool m_is_initialized = false;
    private bool m_app_requests_started;
	private bool m_picture_loader_running;
	private List<GCFacebookFriend> m_picture_queue = new List<GCFacebookFriend>();

	private bool enable_local_request_for_upload;
	private List<GCFacebookRequest> unprocessed_requests = new List<GCFacebookRequest>();

	readonly string[] PERMISSIONS = new string[] { "publish_actions, user_friends" };

	#endregion

	/// <summary>
	/// Builds a Graph-shaped friends payload with 70 entries. It has 60 generated friends with ids
	/// "0" to "59", where is_app_user is bool.ToString(), so x=4 gives "True" and x=5 gives
	/// "False". It also has ten fixed friends whose is_app_user is "1".
	/// </summary>
	public void editor_load_friends()
	{
		var dict = new Dictionary<string, object>();
		var list = new List<object>();

		for ( var x = 0; x < 60; x++ )
		{
			dict[ID_KEY] = x.ToString(); // id of the friend
			dict["name"] = "fb friend #" +x.ToString(); // name of friend
			dict["is_app_user"] = (x%2==0).ToString(); // facebook app user?
			list.Add( dict );
			// A fresh dictionary after each Add keeps the entries separate; reusing one instance
			// would make all 60 list slots alias the same data.
			dict = new Dictionary<string, object>();
		}

		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000001";
		dict["name"] = "Ada Sample";
		dict["is_app_user"] =  "1";
		list.Add( dict );

		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000002";
		dict["name"] = "Ben Example";
		dict["is_app_user"] =  "1";
		list.Add( dict );
		
		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000003";
		dict["name"] = "Cleo Demo";
		dict["is_app_user"] =  "1";
		list.Add( dict );

		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000004";
		dict["name"] = "Dan Placeholder";
		dict["is_app_user"] =  "1";
		list.Add( dict );

		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000005";
		dict["name"] = "Eve Mockup";
		dict["is_app_user"] =  "1";
		list.Add( dict );

		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000006";
		dict["name"] = "Finn Testcase";
		dict["is_app_user"] =  "1";
		list.Add( dict );

		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000007";
		dict["name"] = "Gus Fixture";
		dict["is_app_user"] =  "1";
		list.Add( dict );

		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000008";
		dict["name"] = "Hal Stub";
		dict["is_app_user"] =  "1";
		list.Add( dict );

		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000009";
		dict["name"] = "Ivy Dummy";
		dict["is_app_user"] =  "1";
		list.Add( dict );

		dict = new Dictionary<string, object>();
		dict[ID_KEY] = "100000000000010";
		dict["name"] = "Jules Sampleton";
		dict["is_app_user"] =  "1";
		list.Add( dict );

		// Wraps the list under the "data" key, the same envelope decode_json_and_extract_list
		// expects.
		new Dictionary<string, object>().Add( DATA_KEY, list );
	}

	/// <summary>
	/// Builds five sample requests that share one id, sender and creation time and differ only in
	/// message prefix and expiry. The expiry is pushed one hour further per request, so the five
	/// expire 1h to 5h after creation.
	/// </summary>
	private void editor_load_requests()
	{
		var data = new List<object>();

		Dictionary<string, object> d = null;
		List<object> from_list = null;
		Dictionary<string, object> obj = null;
		DateTime created_at = DateTime.UtcNow;
		DateTime expires_at = created_at + new TimeSpan(1,0,0);

		obj = new Dictionary<string, object>();
		obj[ID_KEY] = "100000000000100_100000000000010";
		obj["message"] = "1 Jules Sampleton jas challenged you to solve thier puzzle.";
		// The "K" specifier on a UTC DateTime appends "Z", so the timestamp keeps its UTC marker.
		obj["created_time"] = created_at.ToString("yyyy-MM-dd HH:mm:ss K");
		// The request's data field is itself a JSON string, holding a filename and an expiry,
		// embedded inside the outer object.
		obj[DATA_KEY] = "{\"filename\":\"100000000000020.0123456789abcdef0123456789abcdef\",\"expires\":\"" + expires_at.ToString("yyyy-MM-dd HH:mm:ss K") + "\"}";
		
		d = new Dictionary<string, object>();
		d["name"] = "What is it? The Game";
		d["namespace"] = "whatisitthegame";
		d[ID_KEY] = "YOUR_FACEBOOK_APP_ID";
		obj["application"] = d;
		
		d = new Dictionary<string, object>();
		d[ID_KEY] = "100000000000010";
		d["name"] = "Jules Sampleton";
		from_list = new List<object>();
		from_list.Add( d );
		obj["from"] = from_list;
		
		data.Add( obj );
		expires_at += new TimeSpan(1,0,0);

		obj = new Dictionary<string, object>();
		obj[ID_KEY] = "100000000000100_100000000000010";
		obj["message"] = "2 Jules Sampleton jas challenged you to solve thier puzzle.";
		obj["created_time"] = created_at.ToString("yyyy-MM-dd HH:mm:ss K");
		obj[DATA_KEY] = "{\"filename\":\"100000000000020.0123456789abcdef0123456789abcdef\",\"expires\":\"" + expires_at.ToString("yyyy-MM-dd HH:mm:ss K") + "\"}";
		
		d = new Dictionary<string, object>();
		d["name"] = "What is it? The Game";
		d["namespace"] = "whatisitthegame";
		d[ID_KEY] = "YOUR_FACEBOOK_APP_ID";
		obj["application"] = d;
		
		d = new Dictionary<string, object>();
		d[ID_KEY] = "100000000000010";
		d["name"] = "Jules Sampleton";
		from_list = new List<object>();
		from_list.Add( d );
		obj["from"] =  from_list;
		
		data.Add( obj );
		expires_at += new TimeSpan(1,0,0);

		obj = new Dictionary<string, object>();
		obj[ID_KEY] = "100000000000100_100000000000010";
		obj["message"] = "3 Jules Sampleton jas challenged you to solve thier puzzle.";
		obj["created_time"] = created_at.ToString("yyyy-MM-dd HH:mm:ss K");
		obj[DATA_KEY] = "{\"filename\":\"100000000000020.0123456789abcdef0123456789abcdef\",\"expires\":\"" + expires_at.ToString("yyyy-MM-dd HH:mm:ss K") + "\"}";
		
		d = new Dictionary<string, object>();
		d["name"] = "What is it? The Game";
		d["namespace"] = "whatisitthegame";
		d[ID_KEY] = "YOUR_FACEBOOK_APP_ID";
		obj["application"] = d;
		
		d = new Dictionary<string, object>();
		d[ID_KEY] = "100000000000010";
		d["name"] = "Jules Sampleton";
		from_list = new List<object>();
		from_list.Add( d );
		obj["from"] =  from_list;
		
		data.Add( obj );
		expires_at += new TimeSpan(1,0,0);

		obj = new Dictionary<string, object>();
		obj[ID_KEY] = "100000000000100_100000000000010";
		obj["message"] = "4 Jules Sampleton jas challenged you to solve thier puzzle.";
		obj["created_time"] = created_at.ToString("yyyy-MM-dd HH:mm:ss K");
		obj[DATA_KEY] = "{\"filename\":\"100000000000020.0123456789abcdef0123456789abcdef\",\"expires\":\"" + expires_at.ToString("yyyy-MM-dd HH:mm:ss K") + "\"}";
		
		d = new Dictionary<string, object>();
		d["name"] = "What is it? The Game";
		d["namespace"] = "whatisitthegame";
		d[ID_KEY] = "YOUR_FACEBOOK_APP_ID";
		obj["application"] = d;
		
		d = new Dictionary<string, object>();
		d[ID_KEY] = "100000000000010";
		d["name"] = "Jules Sampleton";
		from_list = new List<object>();
		from_list.Add( d );
		obj["from"] =  from_list;
		
		data.Add( obj );
		expires_at += new TimeSpan(1,0,0);

		obj = new Dictionary<string, object>();
		obj[ID_KEY] = "100000000000100_100000000000010";
		obj["message"] = "5 Jules Sampleton jas challenged you to solve thier puzzle.";
		obj["created_time"] = created_at.ToString("yyyy-MM-dd HH:mm:ss K");
		obj[DATA_KEY] = "{\"filename\":\"100000000000020.0123456789abcdef0123456789abcdef\",\"expires\":\"" + expires_at.ToString("yyyy-MM-dd HH:mm:ss K") + "\"}";
		
		d = new Dictionary<string, object>();
		d["name"] = "What is it? The Game";
		d["namespace"] = "whatisitthegame";
		d[ID_KEY] = "YOUR_FACEBOOK_APP_ID";
		obj["application"] = d;
		
		d = new Dictionary<string, object>();
		d[ID_KEY] = "100000000000010";
		d["name"] = "Jules Sampleton";
		from_list = new List<object>();
		from_list.Add( d );
		obj["from"] =  from_list;
		
		data.Add( obj );

		obj = new Dictionary<string, object>();
		obj[DATA_KEY] = data;
	}

	/// <summary>
	/// Registers the sample sender as a friend, builds one request Hashtable, wraps it in a
	/// GCFacebookRequest and appends it to unprocessed_requests. It then raises
	/// on_requests_completed_event with the whole pending list, not just the new entry.
	/// </summary>
	private void editor_load_uploaded_requests()
	{
		Hashtable d1;
		Hashtable obj;
		DateTime created_at = DateTime.UtcNow;
		DateTime expires_at = created_at + new TimeSpan(1,0,0);

		Hashtable cur_user = new Hashtable();
		cur_user[ID_KEY] = "1234567890";
		cur_user["name"] = "Demo Studio";
		create_friend( cur_user );

		obj = new Hashtable();
		string[] a_data = null;
		string img_name = string.Empty;
		string request_id = string.Empty;
		// With three parts, parts 0 and 1 joined by a dot give the image name and parts 2 and 0
		// joined by an underscore give the request id, e.g. {"a","b","c"} gives "a.b" and "c_a".
		if( a_data != null && a_data.Length == 3 )
		{
			img_name = a_data[0]+"."+a_data[1];
			request_id = a_data[2] +"_"+a_data[0];
		}
		
		obj[ID_KEY] = request_id;
		obj["message"] = "Demo Studio has challenged you to solve thier puzzle.";
		obj["created_time"] = created_at.ToString("yyyy-MM-dd HH:mm:ss K");
		obj[DATA_KEY] = "{\"filename\":\"" + img_name + "\",\"expires\":\"" + expires_at.ToString("yyyy-MM-dd HH:mm:ss K") + "\"}";
		
		d1 = new Hashtable();
		d1["name"] = "What is it? The Game";
		d1["namespace"] = "whatisitthegame";
		d1[ID_KEY] = "YOUR_FACEBOOK_APP_ID";
		obj["application"] = d1;
		
		d1 = new Hashtable();
		d1[ID_KEY] = "1234567890";
		d1["name"] = "Demo Studio";
		obj["from"] = d1;

		GCFacebookRequest _request = new GCFacebookRequest( obj );
		unprocessed_requests.Add( _request );

		if( on_requests_completed_event != null )
		{
			on_requests_completed_event( unprocessed_requests );
		}
	}

	/// <summary>
	/// Adds the sample sender to the friends list only while EnableLocalRequestForUpload is set.
	/// </summary>
	private void editor_load_friend()
	{
		if( EnableLocalRequestForUpload )
		{
			Hashtable data = new Hashtable();
			data[ID_KEY] = "1234567890";
			data["name"] = "Demo Studio";
			create_friend( data );
		}
	}

	/// <summary>
	/// The flag is set before anything else, so on_initialize_complete_event listeners already see
	/// IsInitialized as true. When the SDK restores an existing session at init, user data loads
	/// here without a separate login call.
	/// </summary>
	private void on_init_complete()
	{
		m_is_initialized = true;
		FB.ActivateApp();

		if( IsLoggedIn )
		{
			load_facebook_data();
		}
		if( on_initialize_complete_event != null )
		{
			on_initialize_complete_event();
		}
	}

	public void initialize()
	{
		FB.Init(on_init_complete, on_hide_unity);
	}

	public void login()
	{
		// Stops any pending logout poll, so a logout started earlier cannot raise
		// on_logout_complete_event after this new login. The stop uses a string name to match how
		// logout starts the coroutine.
		StopCoroutine("poll_for_logout_coroutine");

		string permission_string = string.Empty;
		foreach( string permission in PERMISSIONS )
		{
			permission_string += permission+",";
		}
		permission_string = permission_string.TrimEnd(',');

		if( on_login_attempt_event != null )
		{
			on_login_attempt_event();
		}
		// Success is judged by FB.IsLoggedIn rather than the result object. On failure listeners
		// get "cancelled" for a user cancel, otherwise the SDK error text.
		FB.LogInWithPublishPermissions(PERMISSIONS, result =>
		{
			if( IsLoggedIn )
			{
				load_facebook_data();
				if( on_login_complete_event != null ) on_login_complete_event();
			}
			else if( on_login_failed_event != null ) on_login_failed_event(result.Cancelled ? CANCELLED_KEY : result.Error);
		});
	}

    /// <summary>
    /// Yields one frame at a time while the session is still logged in, then raises the logout
    /// event once. It runs until the session ends or login stops it.
    /// </summary>
    IEnumerator poll_for_logout_coroutine()
    {
        while( IsLoggedIn ) yield return null;
        if( on_logout_complete_event != null ) on_logout_complete_event();
    }

	public void logout()
	{
		FB.LogOut();
		StartCoroutine("poll_for_logout_coroutine");
	}

	/// <summary>
	/// Friends load only when m_fetch_friends is set. Request polling starts at most once per
	/// manager lifetime, because m_app_requests_started is never cleared here, so repeated logins
	/// do not stack polling coroutines.
	/// </summary>
	private void load_facebook_data()
	{
		load_current_user();

		// should always fetch, but can make this an inspector flag
		if( m_fetch_friends )
		{
			load_friends();
		}
		if( m_load_app_requests && !m_app_requests_started )
        {
			m_app_requests_started = true;
			StartCoroutine( "poll_app_requests_coroutine" );
		}
	}

    IEnumerator poll_app_requests_coroutine()
    {
        yield return null;
    }

	private void load_current_user()
	{
	}

	/// <summary>
	/// Passing true raises on_fb_losing_focus_event and false raises on_fb_gaining_focus_event. The
	/// SDK calls it through FB.Init, and the dialog methods call it with false before opening and
	/// true in their callbacks.
	/// </summary>
	private void on_hide_unity(bool is_game_shown)
	{
		if( is_game_shown )
		{
			if( on_fb_losing_focus_event != null )
			{
				on_fb_losing_focus_event();
			}
        }
        else
        {
			if( on_fb_gaining_focus_event != null )
			{
            	on_fb_gaining_focus_event();
            }
        }
	}

	/// <summary>
	/// new Uri throws if Link or PictureURL is null or not an absolute URI, so both must be valid
	/// before calling. The post counts as failed when it is cancelled or its error text is
	/// non-empty, and listeners get "cancelled" or the error.
	/// </summary>
	public void post_to_feed(FacebookPostData feed_post)
	{
		on_hide_unity( false );
		FB.FeedShare(string.Empty, new Uri(feed_post.Link), feed_post.PostName, string.Empty, feed_post.Description, new Uri(feed_post.PictureURL), string.Empty, result =>
		{
			on_hide_unity( true );
			if( result.Cancelled || !string.IsNullOrEmpty(result.Error) ) { if( on_feed_post_failed_event != null ) on_feed_post_failed_event(result.Cancelled ? CANCELLED_KEY : result.Error); }
			else if( on_feed_post_successful_event != null ) on_feed_post_successful_event();
		});
	}

	public void send_app_request(string message, string title, string data)
	{
		on_hide_unity( false );
		List<object> targets = new List<object>();
		targets.Add("app_users");
	}

	public void send_app_request(string message, string title, string data, string[] target_friends )
	{
		on_hide_unity( false );
	}

	/// <summary>
	/// The "app_non_users" filter limits the dialog to friends who do not use the app. On success
	/// listeners get the recipient ids and the request id.
	/// </summary>
	public void show_app_invite_request(string message, string title)
	{
		on_hide_unity( false );
		List<object> targets = new List<object>();
		targets.Add("app_non_users");
		FB.AppRequest(message, null, targets, null, null, string.Empty, title, result =>
		{
			on_hide_unity( true );
			if( result.Cancelled || !string.IsNullOrEmpty(result.Error) ) { if( on_app_invite_failed_event != null ) on_app_invite_failed_event(result.Cancelled ? CANCELLED_KEY : result.Error); }
			else if( on_app_invite_completed_event != null ) on_app_invite_completed_event(new List<string>(result.To), result.RequestID);
		});
	}

	private void load_friends()
	{
	}

    public List<GCFacebookRequest> Requests
    {
        get
        {
            return unprocessed_requests;
        }
    }

	/// <summary>
	/// True whenever at least one request is still held, whatever its state.
	/// </summary>
	public bool AreRequestsPending
	{
		get
		{
			return unprocessed_requests.Count != 0;
		}
	}
	
	private bool requests_call_pending;

    public string AccessToken
    {
        get
		{
			return string.Empty;
        }
    }

	/// <summary>
	/// For each given request, the first equal entry is removed from the pending list. Entries not
	/// held are ignored, and a duplicate in the input finds nothing on its second pass. A null or
	/// empty list is a no-op.
	/// </summary>
	public void delete_app_request(List<GCFacebookRequest> requests)
	{
		if( requests != null && requests.Count != 0 )
		{
			foreach( GCFacebookRequest request in requests )
			{
				int found_index = unprocessed_requests.IndexOf( request );
				if( found_index >= 0 )
				{
					unprocessed_requests.Remove( request );
				}
			}
		}
	}

	/// <summary>
	/// Returns null for a null table or a missing or empty Id. When a friend with that Id is
	/// already cached, the cached instance comes back and the new data is discarded, not merged.
	/// Otherwise the friend is appended and returned.
	/// </summary>
	public GCFacebookFriend create_friend( Hashtable dict )
	{
		if( dict == null ) {
			return null;
		}

		var friend = new GCFacebookFriend( dict );
		if( string.IsNullOrEmpty(friend.Id) )
		{
			return null;
		}

		var old_friend = m_friends.Find( item => item.Id == friend.Id );
		if( old_friend != null )
		{
			return old_friend;
		}

		m_friends.Add( friend );
		return friend;
	}

	/// <summary>
	/// The current user is checked before the friends list, so their own id resolves even when they
	/// are not in m_friends. Lookup is a linear scan, and null means not found.
	/// </summary>
	public GCFacebookFriend get_friend( string user_id )
	{
		if( string.IsNullOrEmpty( user_id ) )
		{
			return null;
		}
		
		if( m_current_user != null && user_id == m_current_user.Id )
		{
			return m_current_user;
		}
		
		return m_friends.Find( item => item.Id == user_id );
	}

	/// <summary>
	/// Snapshot of friend ids in list order. Later changes to m_friends do not affect the returned
	/// array.
	/// </summary>
	private string[] get_current_friend_ids()
	{
		string[] ids = new string[m_friends.Count];
		for( int i = 0; i < m_friends.Count; i++ )
		{
			ids[i] = m_friends[i].Id;
		}
		return ids;
	}

	/// <summary>
	/// Turns a Graph JSON reply into a list of tables. {"id":"5",...} gives a one-item list holding
	/// the whole object, and {"data":[{..},{..}]} gives two items. Empty JSON, unparseable JSON, or
	/// a "data" value that is not an array gives an empty list. When both keys are present, "id"
	/// wins.
	/// </summary>
	private List<Hashtable> decode_json_and_extract_list(string json)
	{
		var friends_list = new List<Hashtable>();
		if( !string.IsNullOrEmpty( json ) )
		{
			Hashtable graph_data = MiniJsonExtensions.hash_table_from_json(json);
			if( graph_data == null )
			{
				return friends_list;
			}

			if( graph_data.ContainsKey( ID_KEY )) // user data
			{
				friends_list.Add( graph_data );
			}
			else if ( graph_data.ContainsKey( DATA_KEY )) // user request data
			{
				if( graph_data[DATA_KEY] is ArrayList )
				{
					return list_from_arraylist( graph_data[DATA_KEY] as ArrayList );
				}
			}
		}
		
		return friends_list;
	}

	/// <summary>
	/// Every element must be a Hashtable: the foreach casts each one and throws
	/// InvalidCastException on any other type.
	/// </summary>
	private List<Hashtable> list_from_arraylist( ArrayList array_list )
	{
		var list = new List<Hashtable>( array_list.Count );
		foreach( Hashtable item in array_list )
		{
			list.Add( item );
		}
		return list;
	}

	IEnumerator load_friend_pictures_coroutine()
	{
		yield return null;
	}
}
