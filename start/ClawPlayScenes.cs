// The claw game's play prefabs that hold more parts than a placeholder gives: the claw (its rigidbody, grip detector
// sphere, close animation, arm colliders and attach points, which ClawLogic and ClawGripDetector fetch).
using System.Collections.Generic;
using UnityEngine;

public static class ClawPlayScenes
{
	public static void register()
	{
		Resources.add("Claws/Claw00/ClawLogic", claw("ClawLogic"));
		Resources.add("HUDBottom", hud_bottom());
		Resources.add("Toaster", toaster());
	}

	static GameObject part(GameObject parent, string name, string component = null)
	{
		GameObject go = Resources.make_prefab(name, null);
		go.transform.SetParent(parent.transform, false);
		if (component != null) go.AddComponent(Resources.find_component_type(component));
		return go;
	}

	// The HUD's alert tweens: a scale tween on the button and an alpha tween on its badge; the claws-locked display's label.
	static GameObject hud_bottom()
	{
		GameObject go = Resources.make_prefab("HUDBottom", Resources.find_component_type("HUDBottom"));
		Component hud = go.GetComponent("HUDBottom");
		foreach (string alert in new[] { "claw", "wheel" })
		{
			GameObject badge = part(go, "Badge", "UISprite");
			Scenes.set(hud, "m_tweens_alert_" + alert, new UITweener[] { part(go, "Button", "TweenScale").GetComponent<TweenScale>(), badge.AddComponent<TweenAlpha>() });
		}
		GameObject locked = part(go, "ClawsLocked");
		part(locked, "Label", "UILabel");
		Scenes.set(hud, "m_display_claws_locked", locked);
		return go;
	}

	// The toaster finds its toasts among its children; its faded background carries the tween it plays.
	static GameObject toaster()
	{
		GameObject go = Resources.make_prefab("Toaster", Resources.find_component_type("Toaster"));
		foreach (string toast in new[] { "ToastBoostOffer", "ToastMessage", "ToastPrizeLine", "ToastMission00", "ToastMission01", "ToastMission02" })
			Resources.make_prefab(toast, Resources.find_component_type(toast.TrimEnd('0', '1', '2'))).transform.SetParent(go.transform, false);
		GameObject faded = part(go, "FadedBackground", "UISprite");
		faded.AddComponent<TweenAlpha>();
		Scenes.set(go.GetComponent("Toaster"), "m_faded_background", faded);
		return go;
	}

	static GameObject claw(string name)
	{
		// Every part set here: no placeholder parts beside them.
		GameObject go = Resources.make_prefab(name, null);
		Component logic = go.AddComponent(Resources.find_component_type("ClawLogic"));
		go.AddComponent<Rigidbody>();
		Animation animation = go.AddComponent<Animation>();
		AnimationClip close = new AnimationClip { name = "Close", length = 1f };
		animation.AddClip(close, close.name);
		GameObject grip = part(go, "GripDetector");
		grip.AddComponent<SphereCollider>().radius = 0.5f;
		Scenes.set(logic, "m_grip_detector", Scenes.add(grip, "ClawGripDetector"));
		GameObject arm = part(go, "Arm");
		Scenes.set(logic, "m_arm_colliders", new List<Collider> { arm.AddComponent<BoxCollider>() });
		Scenes.set(logic, "m_assist_colliders", new List<Collider>());
		Scenes.set(logic, "m_center_of_mass", part(go, "CenterOfMass"));
		Scenes.set(logic, "m_rope_attach", part(go, "RopeAttach"));
		Scenes.set(logic, "m_grip_assist_position", part(go, "GripAssist"));
		Scenes.set(logic, "m_effect_magnet", part(go, "EffectMagnet", "EffectMagnet"));
		Scenes.set(logic, "m_animation", animation);
		Scenes.set(logic, "m_close_clip", close);
		// Closes fully; opens back to the start of the clip.
		Scenes.set(logic, "m_max_close", 1f);
		Scenes.set(logic, "m_respond_to_slip_delay", 0.5f);
		return go;
	}
}
