/*
 * Tracks social state: a one-time login reward, a daily invite allowance, and the highest count of
 * friends who also use the app. It also pauses the world around feed posts. The invite and reward
 * values live in SaveSystem and are read on each property access, while the friend count is held
 * in memory and must be brought in with load and written out with save. Listener methods adjust
 * these values when invites finish, the date changes, login completes or a post ends, and two
 * static events report friend-count growth and feed posts.
 */
using System.Collections.Generic;
using UnityEngine;




public class SocialManager : MonoBehaviourSingleton<SocialManager>
{
	private const string APP_REQUEST_APP_URL = "http://go.onelink.me/ONELINK_ID?pid=Social_Facebook";
	public const string PICTURE_NAME_MACHINE_UNLOCKED = "Unlock{0}Machine128x128.png";
    public const string PICTURE_NAME_MACHINE_COMPLETE = "Complete{0}Machine128x128.png";
    public const string PICTURE_NAME_LOGIN_REWARD = "LevelUp128x128.png";
    public const string PICTURE_NAME_LEVEL_UP = "LevelUp128x128.png";
    public const string PICTURE_NAME_JACKPOT = "Jackpot128x128.png";
    public const string PICTURE_NAME_CLAW_MAXED = "MaxClaw128x128.png";
    private const string MARKET_URL_GOOGLE = "market://details?id=com.dalratec.prizeclaw2";

    [SerializeField]
    private PlayerResourceChangeData m_facebook_login_reward;
    [SerializeField]
    private int m_share_claw_max_level;
    [SerializeField]
    private int m_share_level_up;

    private const string INVITES_REMAINING_SAVE_KEY = "GCFace::InvitesRemaining";
    private const string HIGHEST_APP_USER_FRIEND_COUNT_SAVE_KEY = "SocialManager:HighestAppUserFriendCount";

    private const string GAME_NAME = "Prize Claw 2";
    private const string FACEBOOK_URL_BASE = "http://cdn-p.dalratec.example/prizeclawtwo/facebook/";
    private const string FACEBOOK_SCOPE = "email,user_likes,publish_actions";
    private const string FACEBOOK_LOGIN_REWARD_SAVE_KEY = "Social::FacebookLoginReward";

    private const string APP_URL_IOS = "https://itunes.apple.com/us/app/prize-claw-2/idAPP_STORE_ID?ls=1&mt=8";
    private const string APP_URL_GOOGLE = "https://play.google.com/store/apps/details?id=com.dalratec.prizeclaw2";
    private const string APP_URL_AMAZON = "http://www.amazon.com/gp/product/AMAZON_PRODUCT_ID";

    private int m_highest_app_user_friend_count;

    public static event System.Action<int> on_highest_app_user_friend_count_changed_event;
    public static event System.Action<FeedPostType> on_post_to_feed_event;
    /************************************************** MonoBehaviourSingleton **************************************************/
    private void Awake()
    {
        // Registers this component as the shared singleton instance.
        Instance = this;
    }


    public void load()
    {
        // Starts at 0 when nothing has been saved.
        m_highest_app_user_friend_count = SaveSystem.get_int(HIGHEST_APP_USER_FRIEND_COUNT_SAVE_KEY, 0);
    }

    private void on_app_invite_completed_listener(List<string> friend_ids, string request_id)
    {
        // Each invited friend uses one invite; with 3 left and 5 friends invited, the value is
        // clamped to 0 rather than -2.
        InvitesRemaining = Mathf.Max(0, InvitesRemaining - friend_ids.Count);
    }

    private void on_app_invite_failed_listener(string error)
    {
    
    }

    private void on_date_changed_listener()
    {
        // A date change refills the allowance to the daily limit, discarding any unused invites.
        InvitesRemaining = ABVariables.FACEBOOK_INVITE_LIMIT_PER_DAY.Value;
    }

    private void on_friends_loaded_listener()
    {
    
    }

    private void on_login_complete_listener()
    {
        // The saved flag makes the reward a one-time grant; it is set before the resources are
        // added.
        if (!HasCollectedFacebookLoginReward)
        {
            HasCollectedFacebookLoginReward = true;
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(m_facebook_login_reward, PlayerResourceSource.Facebook);
        }
    }

    private void on_post_complete()
    {
        // Paired with pause_world in post_to_feed; both the success and the failure listener end
        // here, so either outcome resumes the world.
        Main.unpause_world(this);
    }

    private void on_post_to_feed_failed_listener(string error)
    {
        on_post_complete();
    }

    private void on_post_to_feed_successful_listener()
    {
        on_post_complete();
    }

    public void on_setup()
    {
        GCFacebookManager.on_app_invite_completed_event += on_app_invite_completed_listener;
        GCFacebookManager.on_app_invite_failed_event += on_app_invite_failed_listener;
        GCFacebookManager.on_friends_loaded_event += on_friends_loaded_listener;
        GCFacebookManager.on_login_complete_event += on_login_complete_listener;
        GCFacebookManager.on_feed_post_failed_event += on_post_to_feed_failed_listener;
        GCFacebookManager.on_feed_post_successful_event += on_post_to_feed_successful_listener;
        Main.on_date_changed_event += on_date_changed_listener;
        Achievements.on_setup();
        GCFacebookManager.Instance.initialize();
    }

    public void post_to_feed(string picture_name, string post_name, string description, FeedPostType type)
    {
        // A post with an empty picture, title or description is dropped: the world is not paused
        // and no event fires.
        if (!string.IsNullOrEmpty(picture_name) && !string.IsNullOrEmpty(post_name) && !string.IsNullOrEmpty(description))
        {
            // Pauses with this object as owner, matching the unpause in on_post_complete.
            Main.pause_world(this);
            GCFacebookManager.Instance.post_to_feed(new FacebookPostData { Link = AppPageURL, PictureURL = FACEBOOK_URL_BASE + picture_name, PostName = post_name, Description = description, Type = type });
			if(on_post_to_feed_event!=null)
			on_post_to_feed_event(type);
        }
    }

    public void save()
    {
        // Writes the in-memory value; changes since load are lost if this is not called.
        SaveSystem.set_int(HIGHEST_APP_USER_FRIEND_COUNT_SAVE_KEY, HighestAppUserFriendCount);
    }

    public void send_app_invite()
    {
        GCFacebookManager.Instance.show_app_invite_request(string.Format("Come play {0} with me! {1}", GAME_NAME, APP_REQUEST_APP_URL), GAME_NAME);
    }

    public string AppPageURL
    {
		get
		{
			return CoreTech.Platforms.IsiOS ? APP_URL_IOS : CoreTech.Platforms.IsAmazon ? APP_URL_AMAZON : APP_URL_GOOGLE;
		}
	}

    public PlayerResourceChangeData FacebookLoginReward
    {
        get { return m_facebook_login_reward; }
    }

    public bool HasCollectedFacebookLoginReward
    {
        get { return SaveSystem.get_bool(FACEBOOK_LOGIN_REWARD_SAVE_KEY, false); }
        private set { SaveSystem.set_bool(FACEBOOK_LOGIN_REWARD_SAVE_KEY, value); }
    }

    public int HighestAppUserFriendCount
    {
        get { return m_highest_app_user_friend_count; }
        private set
        {
            // previous_count holds the old value and the count only grows: going from 4 to 7 raises
            // the event with 3, while a later 5 leaves it at 7 and raises nothing.
            int previous_count = m_highest_app_user_friend_count;
            m_highest_app_user_friend_count = Mathf.Max(m_highest_app_user_friend_count, value);
            if (previous_count != m_highest_app_user_friend_count)
            {
				if(on_highest_app_user_friend_count_changed_event!=null)
                on_highest_app_user_friend_count_changed_event(m_highest_app_user_friend_count - previous_count);
            }
        }
    }

    public int InvitesRemaining
    {
        // With nothing saved, the player has the full daily limit.
        get { return SaveSystem.get_int(INVITES_REMAINING_SAVE_KEY, ABVariables.FACEBOOK_INVITE_LIMIT_PER_DAY.Value); }
        private set { SaveSystem.set_int(INVITES_REMAINING_SAVE_KEY, value); }
    }

    public string MarketURL
    {
        get
        {
			return AppPageURL;
        }
    }

    public int ShareClawMaxLevel
    {
        get { return m_share_claw_max_level; }
    }

    public int ShareLeveUp
    {
        get { return m_share_level_up; }
    }

}
