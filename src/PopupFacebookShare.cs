/*
 * Shows a congratulation popup for either a fully upgraded claw or a completed machine and, on
 * confirm, posts a matching feed story. Other code assigns PendingOptions, which asks the popup
 * manager to show pending popups; show_if_pending then opens this popup with a copy of those
 * options and clears them. show(Options) stores the options, and post_to_feed reads them to
 * replace the post contents before resetting them.
 */
using UnityEngine;
using Facebook.Unity;

public class PopupFacebookShare : PopupConfirmation
{
	/// <summary>
	/// The default value, with both fields null, means nothing is pending, and the code compares
	/// against a new Options() to detect that.
	/// </summary>
	public struct Options
	{
		public ClawSaveData claw_data;
		public Machine machine_complete;
	}

	[SerializeField] GameObject m_display_claw_maxed;
    [SerializeField] WidgetIcon2D m_display_machine_complete;

	Options m_options = new Options();

	static Options s_pending_options = new Options();
	/// <summary>
	/// Write-only: assigning an empty Options clears the pending share without prompting the popup
	/// manager.
	/// </summary>
	public static Options PendingOptions
	{
		set
		{
			s_pending_options = value;
			if (!s_pending_options.Equals(new Options()))
			{
				MonoBehaviourSingleton<PopupManager>.Instance.show_pending_popups();
			}
		}
	}

	public override void on_confirm_click()
	{
		base.on_confirm_click();
		try_post_to_feed();
	}

	protected override void post_to_feed(string picture_name, string post_name, string description, FeedPostType type)
	{
		// Claw data is checked first, so if both fields are set the claw post wins; with neither
		// set, the caller's arguments pass through unchanged.
		if (m_options.claw_data != null)
		{
			picture_name = SocialManager.PICTURE_NAME_CLAW_MAXED;
			post_name = "Claw Upgraded";
			description = string.Format ("I fully upgraded my {0} to Level {1}!", m_options.claw_data.DisplayName, m_options.claw_data.LevelLimit);
			type = FeedPostType.ClawMax;
		}
		else if (m_options.machine_complete != null)
		{
			picture_name = string.Format(SocialManager.PICTURE_NAME_MACHINE_COMPLETE, m_options.machine_complete.MachineType.ToString());
            post_name = string.Format("{0} Completed", m_options.machine_complete.DisplayName);
            description = string.Format("I finally completed all of my {0} collections!", m_options.machine_complete.DisplayName);
			type = FeedPostType.MachineComplete;
        }

        // Clearing the options before the base post means a later post without a new show uses the
        // caller's arguments.
        m_options = new Options();
		
		base.post_to_feed(picture_name, post_name, description, type);
    }

    public void show(Options options)
    {
        m_options = options;

        // Both displays are hidden first so only the one matching the options shows; with empty
        // options the title stays "Congratulations!" and the description is empty.
        NGUITools.SetActive(m_display_claw_maxed, false);
        NGUITools.SetActive(m_display_machine_complete, false);

        string title = "Congratulations!";
        string description = string.Empty;

        if (m_options.claw_data != null)
        {
            NGUITools.SetActive(m_display_claw_maxed, true);

			title = m_options.claw_data.DisplayName;
            description = "Fully Upgraded!";
        }
        else if (m_options.machine_complete != null)
        {
			NGUITools.SetActive(m_display_machine_complete.gameObject, true);
			m_display_machine_complete.change_sprite("MachineArcade");

            description = string.Format("{0} Completed!", m_options.machine_complete.DisplayName);
        }
        
        show(title, description);
    }

	public static bool show_if_pending()
	{
		// Nothing is cleared when this returns false, so a later call can still show the pending
		// share.
		if (s_pending_options.Equals(new Options()) || MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() || MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active())
			return false;

		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupFacebookShare>().show(new Options()
        {
            claw_data = s_pending_options.claw_data,
            machine_complete = s_pending_options.machine_complete
        });

		// Cleared only after the popup is shown, so each pending share is shown once.
		s_pending_options = new Options();
        return true;
	}
}
