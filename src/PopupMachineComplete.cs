using UnityEngine;

public class PopupMachineComplete : PopupTimed
{
	public static bool Pending { get; set; }
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();
		PopupFacebookShare.PendingOptions = new PopupFacebookShare.Options { machine_complete = MachineManager.CurrentMachine };
	}
	protected override void on_show_start()
	{
		base.on_show_start();
		disable_input(this);
		// sound
		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.JackpotWin, 0f);
		// particles
		foreach (ParticleSystem particle_system in m_particle_systems) particle_system.Play();
		// tweens
		UIHelper.play_tweens(GetComponentsInChildren<UITweener>(true), true, true);
	}
	/// <summary>
	/// popups can only be shown if
	/// the popup is pending
	/// none of the popups are active
	/// none of the screens are active
	/// </summary>
	public static bool show_if_pending()
	{
		if (!Pending || MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() || MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() || MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active()) return false;
		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupMachineComplete>().show();
		Pending = false;
		return true;
	}
}
