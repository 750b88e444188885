/*
 * Shows one of three panels (login, login with a reward, logout) according to Facebook login state
 * and whether the login reward has been collected. It re-evaluates through refresh on enable and
 * on network, save-load and Facebook initialize, login and logout events. When a Facebook-sourced
 * limited-currency change arrives while the widget is active, it disables input on the machines
 * screen or settings popup and plays flyoffs from the flyoff origin. After the flyoffs' duration
 * it refreshes, re-enables input, dismisses all popups and marks the invite popup pending.
 */
using UnityEngine;

/// <summary>
/// A widget that represents Facebook login/logout and invite.
/// </summary>
public class WidgetFacebook : MonoBehaviour
{
    [SerializeField] UILabel m_label_currency_limited = null;
    [SerializeField] GameObject m_display_connecting  = null;
    [SerializeField] GameObject m_display_invite      = null;
    [SerializeField] GameObject m_display_login       = null;
    [SerializeField] GameObject m_display_login_reward= null;
    [SerializeField] GameObject m_display_logout      = null;
    [SerializeField] Transform  m_flyoff_origin       = null;

    //
    // Methods
    //
    void Awake()
    {
        // The handlers are subscribed in Awake, not OnEnable, so state changes are still seen
        // while the widget is inactive. Because the events are static, every handler added here
        // must be removed in OnDestroy.
        NetworkStateManager.OnConnectedEvent += on_network_connected_listener;
        PlayerResource.on_resource_changed_event += on_resource_changed_listener;
        SaveSystem.on_load_game_state_finished_event += on_load_game_state_finished_listener;
        GCFacebookManager.on_initialize_complete_event += on_initialize_complete_listener;
        GCFacebookManager.on_login_complete_event += on_facebook_login_complete_listener;
        GCFacebookManager.on_login_failed_event += on_facebook_login_failed_listener;
        GCFacebookManager.on_logout_complete_event += on_facebook_logout_complete_listener;
    }

    void OnDestroy()
    {
        // Without these removals the static events would keep calling a destroyed widget, whose
        // handlers then touch destroyed UI objects.
        NetworkStateManager.OnConnectedEvent -= on_network_connected_listener;
        PlayerResource.on_resource_changed_event -= on_resource_changed_listener;
        SaveSystem.on_load_game_state_finished_event -= on_load_game_state_finished_listener;
        GCFacebookManager.on_initialize_complete_event -= on_initialize_complete_listener;
        GCFacebookManager.on_login_complete_event -= on_facebook_login_complete_listener;
        GCFacebookManager.on_login_failed_event -= on_facebook_login_failed_listener;
        GCFacebookManager.on_logout_complete_event -= on_facebook_logout_complete_listener;
    }

    void on_dismiss_all_complete() // Guaranteed to only call once.
    {
        // This is the completion callback of dismiss_all in on_flyoffs_complete. It only sets the
        // flag once every popup is gone.
        PopupFacebookInvite.Pending = true;
    }

    void on_facebook_login_complete_listener()
    {
        // While the reward panel is visible, refresh is skipped and the panel stays shown until a
        // later event refreshes, such as the flyoff completion. on_login_click hides this panel,
        // so the skip does not apply to logins started from this widget.
        if(!m_display_login_reward.gameObject.activeSelf)
            refresh();
    }

    void on_facebook_login_failed_listener(string error)
    {
        // The error text is ignored. Refresh hides the connecting panel and brings back the login
        // or reward panel.
        refresh();
    }

    void on_facebook_logout_complete_listener()
    {
        refresh();
    }

    void on_flyoffs_complete()
    {
        refresh();

        // Input is re-enabled on whichever host is active now, matching the disable in
        // on_resource_changed_listener. If neither host is active, nothing is re-enabled.
        if(MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenMachines>())
            MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().enable_input(this);
        else if(MonoBehaviourSingleton<PopupManager>.Instance.is_active<PopupSettings>())
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupSettings>().enable_input(this);

        MonoBehaviourSingleton<PopupManager>.Instance.dismiss_all(on_dismiss_all_complete);
    }

    void on_initialize_complete_listener()
    {
        refresh();
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void on_invite_click()
    {
        // The invite animation is stopped and reset before the popup opens; refresh restarts it
        // when invites are still unseen.
        UIHelper.reset(m_display_invite.animation);
        MonoBehaviourSingleton<PopupManager>.Instance.get<PopupFacebookInvite>().show();
    }

    void on_load_game_state_finished_listener(bool success)
    {
        refresh();
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void on_login_click()
    {
        // When offline, only an error popup appears and no panel changes.
        if(!NetworkStateManager.isConnected)
        {
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("Error", "Internet Connection Required");
        }
        else
        {
            // The connecting panel replaces both login panels until a login complete or failed
            // event calls refresh, which hides it again.
            NGUITools.SetActive(m_display_connecting, true);
            NGUITools.SetActive(m_display_login, false);
            NGUITools.SetActive(m_display_login_reward, false);
            GCFacebookManager.Instance.login();
        }
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void on_logout_click()
    {
        GCFacebookManager.Instance.logout();
    }

    void on_network_connected_listener(bool connected)
    {
        refresh();
    }

    void on_resource_changed_listener(PlayerResourceType type, int amount, int delta, PlayerResourceSource source)
    {
        // All other resource types and sources are ignored, as are changes while the widget is not
        // active in the hierarchy.
        if(gameObject.activeInHierarchy && type == PlayerResourceType.CurrencyLimited && source == PlayerResourceSource.Facebook)
        {
            // If neither the machines screen nor the settings popup is active, delay stays 0.
            // on_flyoffs_complete is then scheduled with no wait, no flyoffs are shown and input
            // is untouched.
            float delay = 0f;

            if(MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenMachines>())
            {
                MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().disable_input(this);
                // The duration returned by show_resource_flyoffs becomes the wait before
                // completion, so the panels refresh only after the currency has landed.
                delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffScreenCurrencyLimited>(delta, 0f, m_flyoff_origin, false);
            }
            else if(MonoBehaviourSingleton<PopupManager>.Instance.is_active<PopupSettings>())
            {
                MonoBehaviourSingleton<PopupManager>.Instance.get<PopupSettings>().disable_input(this);
                delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffPopupCurrencyLimited00>(delta, 0f, m_flyoff_origin, false);
            }

            GameHelper.wait_to_call(this, on_flyoffs_complete, delay, false);
        }
    }

    void OnEnable()
    {
        refresh();
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    void refresh()
    {
        NGUITools.SetActive(m_display_connecting, false);
        // With logged_in false and the reward uncollected, only the reward panel shows. With
        // logged_in false and the reward collected, only the login panel shows. When logged in,
        // only the logout panel shows.
        bool logged_in = GCFacebookManager.Instance.IsLoggedIn;
        bool reward_pending = !MonoBehaviourSingleton<SocialManager>.Instance.HasCollectedFacebookLoginReward;
        NGUITools.SetActive(m_display_login, !logged_in && !reward_pending);
        NGUITools.SetActive(m_display_login_reward, !logged_in && reward_pending);
        NGUITools.SetActive(m_display_logout, logged_in);
        // The reward amount is formatted with group separators, so 1500 becomes "+1,500" in an
        // English culture.
        m_label_currency_limited.text = "+" + MonoBehaviourSingleton<SocialManager>.Instance.FacebookLoginReward.ChangeAmount.ToString("N0");

        // Animate the invite sign (animation is empty if no invites are pending).
        if(m_display_invite != null)
        {
            // For example, with 3 friends viewed and a highest count of 5, the animation plays. At
            // 5 of 5 it is reset.
            if(PopupFacebookInvite.NumFriendsViewed < MonoBehaviourSingleton<SocialManager>.Instance.HighestAppUserFriendCount)
                m_display_invite.animation.Play();
            else
                UIHelper.reset(m_display_invite.animation); // Stops the animation so that the timer stops regenerating.
        }
    }
}
