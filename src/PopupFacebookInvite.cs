using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class PopupFacebookInvite : PopupBase
{
	// hard-coded amount of flyoffs per friend bonus tier
	// we don't want the variable coming from the server here (would be too easy to change see FriendBonusTierData)
	readonly Dictionary<FacebookFriendBonusTier, int> FLYOFFS_PER_TIER = new Dictionary<FacebookFriendBonusTier, int>()
	{
		{ FacebookFriendBonusTier.Zero, 2 },
		{ FacebookFriendBonusTier.One, 4 },
		{ FacebookFriendBonusTier.Two, 6 },
		{ FacebookFriendBonusTier.Three, 8 }
	};

	const string NUM_FRIENDS_VIEWED_SAVE_KEY		= "PopupFacebook::NumFriendsViewed";
	const float SPRITE_FRIEND_PERCENT				= 0.2f;

	public static int NumFriendsViewed
	{
		get { return SaveSystem.get_int(NUM_FRIENDS_VIEWED_SAVE_KEY); }
		set { SaveSystem.set_int(NUM_FRIENDS_VIEWED_SAVE_KEY, value); }
	}

	static bool s_pending = false;
	public static bool Pending
	{
		get { return s_pending; }
		set
		{
			s_pending = value;
			MonoBehaviourSingleton<PopupManager>.Instance.show_pending_popups();
		}
	}

	[SerializeField] GameObject m_button_invite;
	[SerializeField] Transform m_flyoff_origin;
	[SerializeField] UISprite m_sprite_friend;
	[SerializeField] UILabel m_label_bonus;
	[SerializeField] UILabel m_label_next_bonus;
	[SerializeField] float m_fill_speed;	

	Dictionary<FacebookFriendBonusTier, UISlider> m_sliders;
	FacebookFriendBonusTier m_visible_tier;

	protected override void Awake()
	{
		base.Awake();
		UISlider[] sliders = SortingHelper.get_sorted_component_list<UISlider>(this);
		m_sliders = new Dictionary<FacebookFriendBonusTier, UISlider>()
		{
			{ FacebookFriendBonusTier.Zero,		sliders[0] },
			{ FacebookFriendBonusTier.One,		sliders[1] },
			{ FacebookFriendBonusTier.Two,		sliders[2] },
			{ FacebookFriendBonusTier.Three,	sliders[3] }
		};
	}

	float calculate_progress(int num_friends)
	{
		// subtract the previous friend bonus levels
		foreach (FacebookFriendBonus bonus in MonoBehaviourSingleton<BonusManager>.Instance.FacebookFriendBonuses)
		{
			if (bonus.Tier == m_visible_tier)
				break; // no need to subtract the last tier since it's just what's left here (we want the total progress)

			num_friends -= bonus.FriendsPerTier;
		}

		return (float)num_friends / (float)MonoBehaviourSingleton<BonusManager>.Instance.get_facebook_friend_bonus(m_visible_tier).FriendsPerTier;
	}

	void calculate_visible_tier()
	{
		// how high can we go?  What is the max level this player has reached?
		FacebookFriendBonusTier[] tiers = System.Enum.GetValues(typeof(FacebookFriendBonusTier)) as FacebookFriendBonusTier[];
		foreach (FacebookFriendBonusTier tier in tiers)
		{
			m_visible_tier = tier;

            if (MonoBehaviourSingleton<SocialManager>.Instance.HighestAppUserFriendCount == 0)
            {
                break; // show base ui if they have no friends using the app
            }

            if (m_visible_tier == tiers[tiers.Length - 1]) // last tier always visible
				break;

			if (calculate_progress(NumFriendsViewed) < 1f) // show the closest tier that's not totally complete
				break;
		}

		// set the state of the user facing ui
		foreach (KeyValuePair<FacebookFriendBonusTier, UISlider> pair in m_sliders)
			NGUITools.SetActive(pair.Value.transform.parent, pair.Key == m_visible_tier);
	}

	IEnumerator flyoff_coroutine()
	{
		// move the machine's collect widget to this popup
		WidgetCollect widget = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().WidgetCollect;
		Transform old_parent = widget.transform.parent;
		UIHelper.reparent(widget, m_flyoff_origin.transform.parent, false);

		// each friend tier adds a currency limited bonus to both machines (for this popup and flyoffs)
        int actual_bonus = PlayerResourceCurrencyLimited.Instance.CollectAmount;
		int friend_bonus = MonoBehaviourSingleton<BonusManager>.Instance.FacebookFriendBonusCurrencyLimited;
		int current_bonus = actual_bonus - friend_bonus + MonoBehaviourSingleton<BonusManager>.Instance.get_facebook_friend_bonus(m_visible_tier).CurrencyLimitedBonusCumulative;
		int target_bonus = current_bonus + MonoBehaviourSingleton<BonusManager>.Instance.get_facebook_friend_bonus(m_visible_tier).CurrencyLimitedBonusPerTier;
		
		// animate the collect widget label
		widget.show_info(current_bonus, 0);

        UIButton button = widget.GetComponentInChildren<UIButton>();
        if (button != null && button.IsAvailable)
        {
            button.IsAvailable = false;
        }

		// play the currency limited flyoffs
		Choreography.Options options = new Choreography.Options()
		{
			bezier_options = new BezierPath.Options()
			{
				start = m_flyoff_origin,
				end = widget.transform
			}
		};
		float delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoffs<FlyoffPopupCurrencyLimited01>(options, FLYOFFS_PER_TIER[m_visible_tier]);
		float duration = MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration<FlyoffPopupCurrencyLimited01>();
		
		// we must wait for the start to be overlaid before booting down the collect widget label
		yield return new WaitForSeconds(duration);
		widget.show_info(current_bonus, target_bonus);
		yield return new WaitForSeconds(delay);
		
		// give control of the machine's collect widget back to them
		UIHelper.reparent(widget, old_parent, false);
		widget.refresh();

        if (button != null)
        {
            button.IsAvailable = true;
        }
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();
        NumFriendsViewed = MonoBehaviourSingleton<SocialManager>.Instance.HighestAppUserFriendCount;
	}

	public void on_invite_click()
	{
        if (MonoBehaviourSingleton<SocialManager>.Instance.InvitesRemaining > 0)
        {
            MonoBehaviourSingleton<SocialManager>.Instance.send_app_invite();
        }
        else
        {
            dismiss();
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("Error", "You have sent the max number of invites for today.\n\nSend some more tomorrow!");
        }
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		// start all of the sliders at zero
		foreach (KeyValuePair<FacebookFriendBonusTier, UISlider> pair in m_sliders)
			pair.Value.value = 0f;

		// only let the player see the invite button when invites are available
		NGUITools.SetActive(m_button_invite, ABVariables.FACEBOOK_INVITE_AVAILABILITY.Value);

		refresh();
	}

	IEnumerator progress_fill_coroutine()
	{
		// block input while the progress bar fills
		disable_input(this);

		// determine how far out to extend the progress bar
		float target = Mathf.Min(calculate_progress(MonoBehaviourSingleton<SocialManager>.Instance.HighestAppUserFriendCount), 1f);

		// determine whether to run some flyoffs at the end
		float delta = target - m_sliders[m_visible_tier].value;

		// wait the same amount as an add child in NGUI (slider values are set immediately and are screwed up during an add child call)
		yield return new WaitForFixedUpdate();
		while (true)
		{
			yield return new WaitForFixedUpdate();
			
			// extend each progress bar to the set amount
			m_sliders[m_visible_tier].value += Time.deltaTime * m_fill_speed;

			// set the visibility of the little dude in the first tier
			NGUITools.SetActive(m_sprite_friend, m_sliders[m_visible_tier].value > SPRITE_FRIEND_PERCENT);

			if (target <= 0f || m_sliders[m_visible_tier].value >= target)
				break;
		}

		// make sure they ended in the correct place
		m_sliders[m_visible_tier].value = target;

		// always update the number of friends a player viewed
		NumFriendsViewed += Mathf.RoundToInt(delta * MonoBehaviourSingleton<BonusManager>.Instance.get_facebook_friend_bonus(m_visible_tier).FriendsPerTier);

		// if they just finished a progress bar, play a flyoff, and wait for it to finish
		if (delta > 0f && target == 1f)
			yield return StartCoroutine(flyoff_coroutine());

		// give which ever progress bar is in play for this month control back to the user
		enable_input(this);

		// update the state of the popup (show new progress bar if we just finished one, show them more known facts)
		refresh();		
	}

    void refresh()
    {
        // find the friend bonus tier that we are showing (base layer if they haven't seen the bonus)
        calculate_visible_tier();

        // always show the current state of their viewed friends (may be a little behind what the server knows)
        m_sliders[m_visible_tier].value = calculate_progress(NumFriendsViewed);

        // set the state of the little dude in the first bar
        NGUITools.SetActive(m_sprite_friend, m_sliders[m_visible_tier].value > SPRITE_FRIEND_PERCENT);

        // set the bonus coin text
        FacebookFriendBonus friend_bonus = MonoBehaviourSingleton<BonusManager>.Instance.get_facebook_friend_bonus(m_visible_tier);
        m_label_bonus.text = "+" + (friend_bonus.CurrencyLimitedBonusCumulative + friend_bonus.CurrencyLimitedBonusPerTier).ToString("N0");

        // set the next bonus text
        if (friend_bonus.Tier == FacebookFriendBonusTier.Three && friend_bonus.Progress == 1f && NumFriendsViewed >= friend_bonus.FriendsRequired + friend_bonus.FriendsPerTier)
        {
            m_label_next_bonus.text = "You've reached the Max Coin Bonus from friends!";
        }
        else
        {
            if (friend_bonus.FriendsUntilComplete == 0)
            {
                m_label_next_bonus.text = string.Empty;
            }
            else if (friend_bonus.FriendsUntilComplete == 1)
            {
                m_label_next_bonus.text = "Next upgrade with 1 new friend!";
            }
            else
            {
                m_label_next_bonus.text = string.Format("Next upgrade with {0} new friends!", friend_bonus.FriendsUntilComplete.ToString("N0"));
            }

            // the player has unseen progress, extend the progress bar
            if (MonoBehaviourSingleton<SocialManager>.Instance.HighestAppUserFriendCount > NumFriendsViewed)
            {
                StartCoroutine(progress_fill_coroutine());
            }
        }
    }

	public static bool show_if_pending()
	{
		if (!Pending || MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() || MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active())
			return false;

		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupFacebookInvite>().show();
		s_pending = false;
        return true;
	}
}
