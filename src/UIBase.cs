/*
 * Base behaviour for UI panels. show and dismiss set IsShowing, activate the object, optionally
 * pause the world and call overridable start hooks; by default these defer their completion
 * through GameHelper.wait_to_call. Input is blocked by a set of requesting GameObjects, and
 * buttons toggle only when the set goes from empty to non-empty or back. Stale requesters are
 * pruned when the state is read. The class also runs a countdown timer coroutine and a Facebook
 * feed post that waits for login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class UIBase : MonoBehaviour
{
    [SerializeField] private bool m_pauses_world;
    [SerializeField] private UILabel m_label_timer;

    /// <summary>
    /// Collected on the first toggle, including inactive children. Buttons added later are not
    /// picked up.
    /// </summary>
    private UIButton[] m_buttons;
    /// <summary>
    /// Blocks show from the moment dismiss starts until on_dismiss_complete, so a panel cannot
    /// reopen mid-dismissal.
    /// </summary>
    private bool m_dismiss_in_progress;
    /// <summary>
    /// disable_input rejects duplicates, so each requester needs only one enable_input call to
    /// release its hold.
    /// </summary>
    protected List<GameObject> m_disable_input_requests = new List<GameObject>();
    protected ParticleSystem[] m_particle_systems;
    protected float m_seconds;
    
    public bool InputDisabled
    {
        get
        {
            validate_disable_input_requests();

            // A hidden panel always reports input disabled, even with no requests.
            return (m_disable_input_requests.Count > 0 || !IsShowing);
        }
    }

    public bool IsFacebookPostPending
    { get; private set; }

    public bool IsShowing
    { get; private set; }

    protected virtual void Awake()
    {
        m_particle_systems = GetComponentsInChildren<ParticleSystem>(true);

		setup_listeners();
    }

    public void disable_input(GameObject requester)
    {
        // Requests are ignored while the panel's own object is inactive.
        if (requester != null && gameObject.activeSelf && !m_disable_input_requests.Contains(requester))
        {
            m_disable_input_requests.Add(requester);

            // Only the first request toggles buttons off. When a second requester arrives, it
            // joins the list without toggling again.
            if (m_disable_input_requests.Count == 1)
            {
                toggle_all_buttons_available(false);
                toggle_additional_input(false);
            }
        }
    }

    public void disable_input(MonoBehaviour requester)
    {
        if (requester != null)
        {
            disable_input(requester.gameObject);
        }
    }

    public void dismiss()
    {
        if (IsShowing)
        {
            IsShowing = false;
            m_dismiss_in_progress = true;

            // Unpauses with this panel as the key, matching the pause_world(this) call in show.
            if (m_pauses_world)
            {
                Main.unpause_world(this);
            }

			on_dismiss_start();
        }
    }

    public void enable_input(GameObject requester)
    {
        if (requester != null && gameObject.activeSelf && m_disable_input_requests.Contains(requester))
        {
            m_disable_input_requests.Remove(requester);

            if (m_disable_input_requests.Count == 0)
            {
                toggle_all_buttons_available(true);
                toggle_additional_input(true);
            }
        }
    }

    public void enable_input(MonoBehaviour requester)
    {
        if (requester != null)
        {
            enable_input(requester.gameObject);
        }
    }
    
    public void enable_input(GameObject requester, float delay)
    {
        // The delayed call runs on the UIManager singleton, not on this panel.
        GameHelper.wait_to_call(MonoBehaviourSingleton<UIManager>.Instance, () => { enable_input(requester); }, delay);
    }

    public void enable_input(MonoBehaviour requester, float delay)
    {
        enable_input(requester.gameObject, delay);
    }

    protected virtual void fetch_seconds()
    { }

    public virtual bool navigate_backwards()
    {
        validate_disable_input_requests();

        // Back navigation is refused while any live requester still holds input. Otherwise the
        // panel dismisses and reports the request as handled.
        if (m_disable_input_requests.Count > 0)
        {
            return false;
        }
        else
        {
            dismiss();

            return true;
        }
    }

    protected virtual void on_dismiss_complete()
    {
        m_seconds = 0f;
        m_dismiss_in_progress = false;

        // Every request is cleared, so the next show starts with input enabled even if some
        // requester never re-enabled.
        m_disable_input_requests.Clear();
        toggle_all_buttons_available(true);
        toggle_additional_input(true);

        // Deactivation comes last. Once inactive, disable_input and enable_input ignore calls
        // until the panel is shown again.
        NGUITools.SetActive(gameObject, false);
    }

    protected virtual void on_dismiss_start()
    {
        // Overrides must call base to keep completion. Completion is deferred through wait_to_call
        // rather than run inline.
        GameHelper.wait_to_call(this, on_dismiss_complete);
    }

    private void on_facebook_login_complete_listener()
    {
        if (IsFacebookPostPending)
        {
            // A post made after login uses empty picture, name and description with the LevelUp
            // type.
            post_to_feed(string.Empty, string.Empty, string.Empty, FeedPostType.LevelUp);
        }
    }

    private void on_interstitial_dismissed_listener()
    {
        enable_input(this);
    }

    private void on_interstitial_displayed_listener()
    {
        // The panel itself is the requester, so the matching enable on interstitial dismissal
        // releases exactly this hold.
        disable_input(this);
    }

    protected virtual void on_load_game_state_finished_listener(bool success)
    { }

    protected virtual void on_login_listener()
    {
        fetch_seconds();
    }

    protected virtual void on_show_complete()
    { }

    protected virtual void on_show_start()
    {
        GameHelper.wait_to_call(this, on_show_complete);
    }

    protected virtual void on_timer_complete()
    {
        m_seconds = 0f;
    }
    
    public virtual bool on_web_redirect_complete(int points = 0)
    {
        return false;
    }

    protected virtual void post_to_feed(string picture_name, string post_name, string description, FeedPostType type)
    {
        MonoBehaviourSingleton<SocialManager>.Instance.post_to_feed(picture_name, post_name, description, type);

        // Clears the pending flag so a later login does not post again.
        IsFacebookPostPending = false;
    }

    protected virtual void setup_listeners()
    {
        Main.on_login_event += on_login_listener;
        SaveSystem.on_load_game_state_finished_event += on_load_game_state_finished_listener;
        AdSystem.OnInterstitialDisplayedEvent += on_interstitial_displayed_listener;
        AdSystem.OnInterstitialDismissedEvent += on_interstitial_dismissed_listener;
        // These subscriptions are made in Awake and are not removed here.
        GCFacebookManager.on_login_complete_event += on_facebook_login_complete_listener;
    }
    
    public void show()
    {
        if (!IsShowing && !m_dismiss_in_progress)
        {
            IsShowing = true;
            // The object is activated before pausing and on_show_start, so the hooks run on an
            // active object.
            NGUITools.SetActive(gameObject, true);

            if (m_pauses_world)
            {
                Main.pause_world(this);
            }

			on_show_start();
        }
    }

    protected IEnumerator timer_coroutine()
    {
        // Starts only when no countdown is running. fetch_seconds must set m_seconds, and the
        // default leaves it at zero, so nothing runs.
        if (m_seconds == 0f)
        {
            fetch_seconds();

            // If the poll rate were 1 with 3 seconds, the label shows 2, 1, 0 with a wait after
            // each, then one more wait before on_timer_complete.
            while (m_seconds > 0f)
            {
                m_seconds -= UIManager.TIMER_POLL_RATE;
                m_label_timer.text = StringDefinitions.build_timer(m_seconds);
                yield return new WaitForSeconds(UIManager.TIMER_POLL_RATE);
            }

            yield return new WaitForSeconds(UIManager.TIMER_POLL_RATE);
            on_timer_complete();
        }
    }

	protected virtual void toggle_additional_input(bool available)
	{ }

    private void toggle_all_buttons_available(bool available)
    {
        if (m_buttons == null)
        {
            m_buttons = GetComponentsInChildren<UIButton>(true);
        }

        foreach (UIButton button in m_buttons)
        {
            button.IsAvailable = available;
        }
    }

    protected void try_post_to_feed()
    {
        if (!NetworkStateManager.isConnected)
        {
            // Without a connection, an error popup in English or Chinese is shown and nothing is
            // posted.
            if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
            {
                MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("Error", "Internet Connection Required");
            }
            else
            {
                MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("错 误", "必须链接网络！");
            }
        }
        else
        {
            // The post itself happens later, in on_facebook_login_complete_listener.
            IsFacebookPostPending = true;
            GCFacebookManager.Instance.login();
        }
    }

    public void validate_disable_input_requests()
    {
        if (m_disable_input_requests.Count > 0)
        {
            // Destroyed or inactive requesters stop counting. If pruning empties the list, input
            // is restored here, since those requesters will send no enable_input.
            m_disable_input_requests.RemoveAll(x => (x == null));
            m_disable_input_requests.RemoveAll(x => !x.activeInHierarchy);

            if (m_disable_input_requests.Count == 0)
            {
                toggle_all_buttons_available(true);
                toggle_additional_input(true);
            }
        }
    }
}
