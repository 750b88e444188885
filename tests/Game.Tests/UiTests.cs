/*
 * Drives the game's UI and sound managers in a scene made by build_ui or build_sound. The tests
 * check that the screen stack hides covered screens and refreshes them on back, and that pending
 * popups show one at a time in a set order. They also check that an input lock lasts until each
 * requester lets go, that finished tutorials are saved, and that music ducks, lifts and mutes only
 * as its state allows. Frames run through Engine.run at thirty per second, and each test ends by
 * asserting that no error or exception was logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class UiTests : GameTest
{
	/// <summary>
	/// Messages of each error or exception logged while the test runs; every test asserts it is
	/// empty at the end.
	/// </summary>
	List<string> m_errors = new List<string>();
	ScreenManager m_screens;
	PopupManager m_popups;
	TutorialManager m_tutorials;
	SoundManager m_sound;
	UIPrefabReferences m_refs;

	public UiTests()
	{
		// Subscribed in the constructor so that logs from build_ui onward are caught.
		Application.logMessageReceived += on_log;
	}

	public override void Dispose()
	{
		// Application.logMessageReceived is static, so without this the handler would keep this
		// instance alive and collect logs from later tests.
		Application.logMessageReceived -= on_log;
		base.Dispose();
	}

	void on_log(string message, string stack, LogType type)
	{
		// Warnings and plain logs are ignored; only errors and exceptions end up failing a test.
		if (type == LogType.Exception || type == LogType.Error) m_errors.Add(message);
	}

	// The UI's managers as the main scene holds them. Each prefab reference names the blank prefab of its class.
	// UIManager stays disabled: its Start would open the lobby screen, which needs the whole world.
	// Every tutorial counts as done, so none of them steps in.
	void build_ui()
	{
		Engine.build(() =>
		{
			GameObject camera = new GameObject("Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject root = new GameObject("UI Root");
			root.AddComponent<UIRoot>();
			root.AddComponent<UIManager>().enabled = false;
			m_screens = new GameObject("ScreenManager").AddComponent<ScreenManager>();
			m_popups = new GameObject("PopupManager").AddComponent<PopupManager>();
			// The popup manager's two background fade tweens are serialized references, and each
			// gets its own TweenAlpha object here.
			Scenes.set(m_popups, "m_tween_fade_background_show", new GameObject("FadeShow").AddComponent<TweenAlpha>());
			Scenes.set(m_popups, "m_tween_fade_background_dismiss", new GameObject("FadeDismiss").AddComponent<TweenAlpha>());
			m_tutorials = new GameObject("TutorialManager").AddComponent<TutorialManager>();
			m_sound = build_sound();
			new GameObject("BoostManager").AddComponent<BoostManager>();
			new GameObject("MissionManager").AddComponent<MissionManager>();
			new GameObject("MachineManager").AddComponent<MachineManager>();
			m_refs = new GameObject("UIPrefabReferences").AddComponent<UIPrefabReferences>();
			// Maps each lowercased type name in the game's assembly to its type. GroupBy keeps the
			// first type of any name that occurs twice, where ToDictionary alone would throw.
			Dictionary<string, Type> types = typeof(UIBase).Assembly.GetTypes().GroupBy(t => t.Name.ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First());
			// For each private ResourceID field, the m_ prefix is cut and underscores dropped to
			// find a class. For example, a field named m_screen_shop would become screenshop,
			// match ScreenShop and get the id of UI/ScreenShop. Fields that match no class keep
			// their value.
			foreach (FieldInfo f in typeof(UIPrefabReferences).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(ResourceID)))
			{
				Type type;
				if (types.TryGetValue(f.Name.Substring(2).Replace("_", ""), out type)) f.SetValue(m_refs, ResourceRecords.Instance.get_id("UI/" + type.Name));
			}
		});
		// Main.Camera is set through reflection to the camera tagged MainCamera above, which
		// Camera.main finds.
		typeof(Main).GetProperty("Camera").SetValue(null, Camera.main);
		m_tutorials.debug_toggle_all_tutorials(true, true);
		m_tutorials.debug_toggle_all_tutorials(true, false);
		m_refs.on_setup();
		Engine.run(1);
	}

	SoundManager build_sound()
	{
		GameObject go = new GameObject("SoundManager");
		SoundManager sound = go.AddComponent<SoundManager>();
		// Scene-authored sound settings: a ducked level of 0.25 and half-second ducking and
		// lifting, which is fifteen frames, as the music test expects.
		Scenes.set(sound, "m_music_ducked_modifier", 0.25f);
		Scenes.set(sound, "m_music_ducking_duration", 0.5f);
		Scenes.set(sound, "m_music_lifting_duration", 0.5f);
		// All four music curves are the same straight line from (0, 0) to (1, 1).
		foreach (string curve in new[] { "m_music_fade_in_curve", "m_music_fade_out_curve", "m_music_ducking_curve", "m_music_lifting_curve" })
			Scenes.set(sound, curve, AnimationCurve.Linear(0f, 0f, 1f, 1f));
		GameObject standard = new GameObject("Standard");
		standard.transform.SetParent(go.transform, false);
		standard.AddComponent<AudioSource>();
		Scenes.set(sound, "m_node_audio_sources_standard", standard);
		GameObject music = new GameObject("Music");
		music.transform.SetParent(go.transform, false);
		// The only music entry, MusicNewnessSticker at volume 0.8, the level the music tests
		// expect while it plays.
		SoundItemNormal item = music.AddComponent<SoundItemNormal>();
		Scenes.set(item, "m_sound", SoundType.MusicNewnessSticker);
		Scenes.set(item, "m_volume", 0.8f);
		return sound;
	}

	// A screen prefab as the scene would author it: its scroll view carries the panel and grid the base screen looks for.
	static void author_scroll_screen<T>() where T : ScreenScrollView
	{
		// Edits the prefab that Resources.Load returns rather than an instance, and throws if the
		// prefab or its m_scroll_view child is missing.
		GameObject view = prefab_part(typeof(T).Name, "m_scroll_view");
		view.AddComponent<UIPanel>();
		view.AddComponent<UIGrid>();
	}

	static GameObject prefab_part(string prefab, string child)
	{
		return Resources.Load<GameObject>("UI/" + prefab).transform.Find(child).gameObject;
	}

	[Fact]
	public void screens_stack_hide_the_covered_one_and_back_returns_to_it_refreshed()
	{
		build_ui();
		author_scroll_screen<ScreenShop>();
		author_scroll_screen<ScreenPrizeLines>();
		prefab_part("ScreenPrizeLines", "m_button_grid").AddComponent<UIToggle>();

		ScreenShop shop = m_screens.get<ScreenShop>();
		shop.show();
		Engine.run(1);
		Assert.True(m_screens.is_any_active());
		Assert.False(Main.Camera.enabled);

		ScreenPrizeLines lines = m_screens.get<ScreenPrizeLines>();
		lines.show();
		Engine.run(1);
		// The new top screen hides the one it covers.
		Assert.False(shop.gameObject.activeSelf);
		Assert.True(lines.gameObject.activeSelf);

		// Back is refused while someone holds the top screen's input.
		Assert.True(m_screens.toggle_input_top_screen(m_tutorials, false));
		m_screens.navigate_backwards();
		Engine.run(2);
		Assert.True(lines.IsShowing);
		m_screens.toggle_input_top_screen(m_tutorials, true);

		// Back dismisses the top screen; the one below shows again and refreshes (its main grid follows the shop's state).
		GameObject grid_main = shop.transform.Find("m_grid_main").gameObject;
		// Turned off here so that the refresh on return can be seen turning it back on.
		grid_main.SetActive(false);
		m_screens.navigate_backwards();
		Engine.run(2);
		Assert.False(lines.gameObject.activeSelf);
		Assert.True(shop.gameObject.activeSelf);
		Assert.True(shop.IsShowing);
		Assert.True(grid_main.activeSelf);

		m_screens.navigate_backwards();
		Engine.run(2);
		Assert.False(m_screens.is_any_active());
		// With the stack empty, dismissing the top screen reports false.
		Assert.False(m_screens.dismiss_top_screen());
		Assert.Empty(m_errors);
	}

	[Fact]
	public void popups_stack_and_pending_ones_show_one_at_a_time_in_order()
	{
		build_ui();
		PopupGenericMessage message = m_popups.get<PopupGenericMessage>();
		message.show("Title", "Message");
		Engine.run(1);

		// Pending popups wait while one shows, then come one at a time in the game's order, not the order they were asked for.
		PopupPlayerResourceOffer.PendingOptions = new PopupPlayerResourceOffer.Options { resource_type = PlayerResourceType.CurrencyPremium };
		// The offer is asked for first and the machine-complete popup second, and both wait while
		// the message shows.
		PopupMachineComplete.Pending = true;
		Engine.run(1);
		PopupMachineComplete complete = m_popups.get<PopupMachineComplete>();
		PopupPlayerResourceOffer offer = m_popups.get<PopupPlayerResourceOffer>();
		Assert.False(complete.IsShowing);
		m_popups.navigate_backwards();
		Engine.run(2);
		Assert.False(message.IsShowing);
		Assert.True(complete.IsShowing);
		Assert.False(offer.IsShowing);

		// The celebration holds its own input: back can't close it; it closes itself and the next pending one shows.
		m_popups.navigate_backwards();
		Engine.run(2);
		Assert.True(complete.IsShowing);
		// Thirty-five frames, a little over a second, are enough for the celebration to close by
		// itself.
		Engine.run(35);
		Assert.False(complete.IsShowing);
		Assert.True(offer.IsShowing);

		// A popup shown over another closes first on back.
		message.show("Title", "Message");
		Engine.run(1);
		m_popups.navigate_backwards();
		Engine.run(2);
		Assert.False(message.IsShowing);
		Assert.True(offer.IsShowing);
		m_popups.navigate_backwards();
		Engine.run(2);
		Assert.False(m_popups.is_any_active());
		Assert.Empty(m_errors);
	}

	[Fact]
	public void input_stays_locked_until_every_requester_has_released_it()
	{
		build_ui();
		HUDTop hud = UIManager.HUDTop;
		hud.show();
		Engine.run(1);
		UIButton back = hud.TransformBack.GetComponent<UIButton>();
		GameObject first = new GameObject("First"), second = new GameObject("Second");

		// Requesters count once each. First asks twice, yet the single enable_input(first) below
		// releases it, and the lock holds only because second still asks.
		hud.disable_input(first);
		hud.disable_input(second);
		hud.disable_input(first);
		Assert.True(hud.InputDisabled);
		Assert.False(back.IsAvailable);
		hud.enable_input(first);
		Assert.True(hud.InputDisabled);
		Assert.False(back.IsAvailable);
		hud.enable_input(second);
		Assert.False(hud.InputDisabled);
		Assert.True(back.IsAvailable);

		// A requester that is gone no longer holds the lock.
		hud.disable_input(first);
		// Deactivating the requester's object is enough, with no enable_input needed.
		first.SetActive(false);
		Assert.False(hud.InputDisabled);
		Assert.True(back.IsAvailable);

		// A delayed release comes after its delay.
		hud.disable_input(second);
		hud.enable_input(second, 0.5f);
		// The 0.5 second delay is fifteen frames: after five the lock still holds, and after
		// twenty in all it is gone.
		Engine.run(5);
		Assert.True(hud.InputDisabled);
		Engine.run(15);
		Assert.False(hud.InputDisabled);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void a_finished_tutorial_is_saved_and_the_one_registered_after_it_shows()
	{
		build_ui();
		// This tutorial's prefab carries no interaction (that part shows a completed prize line).
		Scenes.set(Resources.Load<GameObject>("UI/TutorialScreenPrizeLines00").GetComponent<TutorialScreenPrizeLines00>(), "m_interaction", null);
		// build_ui marks every tutorial done, so both are reset to let them show here.
		m_tutorials.reset_tutorial<TutorialScreenPrizeLines00>();
		m_tutorials.reset_tutorial<TutorialScreenPrizeLines01>();

		m_tutorials.show_tutorial<TutorialScreenPrizeLines00>();
		Engine.run(1);
		TutorialScreenPrizeLines00 first = UnityEngine.Object.FindObjectOfType<TutorialScreenPrizeLines00>();
		Assert.True(m_tutorials.is_any_active());
		Assert.False(m_tutorials.has_completed_tutorial<TutorialScreenPrizeLines00>());

		first.dismiss();
		Engine.run(2);
		// Unity's overloaded == reports a destroyed component as null, so this checks that
		// dismissing destroyed the tutorial.
		Assert.True(first == null);
		Assert.True(m_tutorials.has_completed_tutorial<TutorialScreenPrizeLines00>());
		// The next tutorial is started by the first one's completion, with no call from the test.
		Assert.True(m_tutorials.is_active<TutorialScreenPrizeLines01>());
		Assert.False(m_tutorials.has_completed_tutorial<TutorialScreenPrizeLines01>());

		// A finished tutorial doesn't show again, also after a reload.
		SaveSystem.save_game_state("GrabToy");
		SaveSystem.load_game_state("GrabToy");
		m_tutorials.show_tutorial<TutorialScreenPrizeLines00>();
		Engine.run(1);
		Assert.Null(UnityEngine.Object.FindObjectOfType<TutorialScreenPrizeLines00>());
		Assert.True(m_tutorials.has_completed_tutorial<TutorialScreenPrizeLines00>());
		Assert.Empty(m_errors);
	}

	[Fact]
	public void sound_mute_settings_are_saved_and_loaded()
	{
		Engine.build(() => m_sound = build_sound());
		// Before anything is saved, both mute flags load as false.
		m_sound.load();
		Assert.False(m_sound.MuteMusic);
		Assert.False(m_sound.MuteSFX);
		m_sound.MuteMusic = true;
		m_sound.MuteSFX = true;
		m_sound.save();
		SaveSystem.save_game_state("GrabToy");

		// The world is reset and the manager built anew, so the flags checked below are expected
		// to come from the reloaded game state.
		Engine.reset();
		SaveSystem.load_game_state("GrabToy");
		Engine.build(() => m_sound = build_sound());
		m_sound.load();
		Assert.True(m_sound.MuteMusic);
		// build_sound makes no m_music_source child. The loaded manager has one, and muting
		// applies to it and to the Standard source alike.
		Assert.True(m_sound.transform.Find("m_music_source").GetComponent<AudioSource>().mute);
		Assert.True(m_sound.MuteSFX);
		Assert.True(m_sound.transform.Find("Standard").GetComponent<AudioSource>().mute);
		// Muting sound effects also sets NGUI's global sound volume to 0, and unmuting sets it
		// back to 1.
		Assert.Equal(0f, NGUITools.soundVolume);

		m_sound.MuteSFX = false;
		Assert.Equal(1f, NGUITools.soundVolume);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void music_ducks_and_lifts_only_from_the_states_that_allow_it()
	{
		Engine.build(() => m_sound = build_sound());
		Engine.run(1);
		AudioSource music = m_sound.transform.Find("m_music_source").GetComponent<AudioSource>();

		// Ducking stopped music changes nothing.
		m_sound.duck_music();
		Assert.Equal(MusicState.Stopped, m_sound.MusicState);

		m_sound.play_music(SoundType.MusicNewnessSticker);
		Engine.run(1);
		Assert.Equal(MusicState.Playing, m_sound.MusicState);
		Assert.Equal(0.8f, music.volume);

		// Ducking takes 0.5 s, or fifteen frames: after two frames it is under way, and after
		// twenty-two it has settled at 0.25.
		m_sound.duck_music();
		Engine.run(2);
		Assert.Equal(MusicState.Ducking, m_sound.MusicState);
		Engine.run(20);
		Assert.Equal(MusicState.Ducked, m_sound.MusicState);
		Assert.Equal(0.25f, music.volume);

		m_sound.lift_music();
		Engine.run(20);
		Assert.Equal(MusicState.Playing, m_sound.MusicState);
		Assert.Equal(0.8f, music.volume);

		// A lift while ducking wins; a delayed duck waits for its delay.
		m_sound.duck_music();
		Engine.run(3);
		m_sound.lift_music();
		Engine.run(20);
		Assert.Equal(MusicState.Playing, m_sound.MusicState);
		Assert.Equal(0.8f, music.volume);
		// A 1 second delay is thirty frames. Fifteen frames in, the music still plays; fifty-five
		// frames in, the delay and the fifteen-frame duck are both over.
		m_sound.duck_music(1f);
		Engine.run(15);
		Assert.Equal(MusicState.Playing, m_sound.MusicState);
		Engine.run(40);
		Assert.Equal(MusicState.Ducked, m_sound.MusicState);

		// Paused music neither ducks nor lifts.
		m_sound.pause_music();
		Engine.run(1);
		Assert.Equal(MusicState.Paused, m_sound.MusicState);
		m_sound.lift_music();
		m_sound.duck_music();
		Engine.run(20);
		Assert.Equal(MusicState.Paused, m_sound.MusicState);

		// Music played again while it fades out plays on at its volume.
		Scenes.set(m_sound, "m_music_fade_out_duration", 0.5f);
		m_sound.play_music(SoundType.MusicNewnessSticker);
		Engine.run(1);
		m_sound.stop_music(true);
		Engine.run(3);
		m_sound.play_music(SoundType.MusicNewnessSticker);
		Engine.run(30);
		// Thirty frames after the replay, well past the fade-out, the music must play at its full
		// 0.8.
		Assert.Equal((MusicState.Playing, 0.8f), (m_sound.MusicState, music.volume));
		Assert.Empty(m_errors);
	}
}
