/*
 * Acts as the scene's UI hub: it scales the NGUI root for tall screens, lazily builds shared HUD
 * widgets under one HUD root, and caches per-machine prize atlases whose textures are loaded on
 * demand and released on machine switches. It routes Android back and menu presses through
 * tutorials, popups and screens in priority order. It listens to screen and machine-setup events
 * to toggle the loading overlay, HUD pieces and flyoff depths. The static HUD getters read
 * Instance.m_hud_root, so Awake must have set Instance before any of them is first touched.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviourSingleton<UIManager> {
	public const int STARTING_RENDER_QUEUE = 3000;
	public const float TIMER_POLL_RATE = 0.5f;

	// Inspector Controls
	[SerializeField] private UIAtlas m_atlas_16_bit;
	[SerializeField] private Transform m_hud_root;
	[SerializeField] private GameObject m_loading;
	[SerializeField] private UILabel m_loading_label;

	// References
	public static Dictionary<PlayerResourceType, string> PLAYER_RESOURCE_SPRITE_NAMES = new Dictionary<PlayerResourceType, string>() { {PlayerResourceType.CurrencyLimited, "CoinIcon"}, 
																																	   {PlayerResourceType.CurrencyPrimary, "TicketsIcon"}, 
																																	   {PlayerResourceType.CurrencyPremium, "GemIcon"},
																																	   {PlayerResourceType.PrizeWheelSpin, "MissionIconSpin"},
																																	   {PlayerResourceType.XP, "StarXP"}};
	/// <summary>
	/// Cache of prize atlases by machine; a null entry marks an atlas whose texture was unloaded,
	/// which get_atlas treats the same as a missing key and reloads.
	/// </summary>
	private Dictionary<MachineType, UIAtlas> m_machine_prize_atlases = new Dictionary<MachineType, UIAtlas>();

	private static HUDBottom s_hud_bottom = null;
	/// <summary>
	/// The first access instantiates the prefab and parents it under the HUD root, and later
	/// accesses return that instance; under Unity's overloaded equality a destroyed instance also
	/// compares equal to null, so it would be rebuilt.
	/// </summary>
	public static HUDBottom HUDBottom {
		get { 
			if (s_hud_bottom == null) {
				s_hud_bottom = UIPrefabReferences.instantiate<HUDBottom>();
				GameHelper.add_child_to_parent(s_hud_bottom.transform, MonoBehaviourSingleton<UIManager>.Instance.m_hud_root);
			}
			return s_hud_bottom;
		}
	}

	private static HUDTop s_hud_top = null;
	/// <summary>
	/// Same lazy create-and-parent pattern as HUDBottom.
	/// </summary>
	public static HUDTop HUDTop {
		get { 
			if (s_hud_top == null) {
				s_hud_top = UIPrefabReferences.instantiate<HUDTop>();
				GameHelper.add_child_to_parent(s_hud_top.transform, MonoBehaviourSingleton<UIManager>.Instance.m_hud_root);
			}
			return s_hud_top;
		}
	}

	private static Toaster s_toaster = null;
	/// <summary>
	/// Same lazy create-and-parent pattern as HUDBottom.
	/// </summary>
	public static Toaster Toaster {
		get { 
			if (s_toaster == null) {
				s_toaster = UIPrefabReferences.instantiate<Toaster>();
				GameHelper.add_child_to_parent(s_toaster.transform, MonoBehaviourSingleton<UIManager>.Instance.m_hud_root);
			}
			return s_toaster;
		}
	}

	private static WidgetDebug s_widget_debug = null;
	/// <summary>
	/// Same lazy create-and-parent pattern as HUDBottom.
	/// </summary>
	public static WidgetDebug WidgetDebug {
		get { 
			if (s_widget_debug == null) {
				s_widget_debug = UIPrefabReferences.instantiate<WidgetDebug>();
				GameHelper.add_child_to_parent(s_widget_debug.transform, MonoBehaviourSingleton<UIManager>.Instance.m_hud_root);
			}
			return s_widget_debug;
		}
	}

	public UIAtlas Atlas16Bit {
		get { return m_atlas_16_bit; }
	}

	// Unity Functions
	private void Awake() {
		// Mark Instance.
		MonoBehaviourSingleton<UIManager>.Instance = this;

		// Get the components.
		UIRoot ui_root = GetComponent<UIRoot>();

		// Setup manual height.
		float aspect_ratio = Screen.height / (float)Screen.width;
		// 0.5625 is 9/16, so only screens taller than 16:9 relative to width are adjusted; e.g.
		// 1536 by 2048 gives ratio 0.75 and a manualHeight of 720 becomes round(720*0.75*16/9) =
		// 960.
		if (aspect_ratio > 0.5625f) {
			ui_root.manualHeight = Mathf.RoundToInt(ui_root.manualHeight * aspect_ratio * 16f / 9f);
		}

		// Show the transition screen.
		NGUITools.SetActive(m_loading, true);

		// Listen to global events.
		InputHandler.on_android_back_button_event += on_android_back_button_listener;
		InputHandler.on_android_menu_button_event += on_android_menu_button_listener;
		UIButton.on_unavailable_button_click += on_unavailable_button_listener;
		ScreenBase.on_screen_show_event += on_screen_show_listener;
		ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
		Main.on_machine_setup_start_event += on_machine_setup_start_listener;
		Main.on_machine_setup_complete_event += on_machine_setup_complete_listener;
	}

	// Loads up atlas associatd with a machine's prizes.
	public UIAtlas get_atlas(MachineType machine_type) {
		UIAtlas atlas = null;

		// Create the atlas on the fly if needed.
		if (m_machine_prize_atlases.TryGetValue(machine_type, out atlas) == false || atlas == null) {
			atlas = Resources.Load(String.Format("Atlases/AtlasPrizes{0}", machine_type.ToString()), typeof(UIAtlas)) as UIAtlas;
			// If the atlas resource is not found, atlas is null here and this line throws.
			atlas.spriteMaterial.mainTexture = (Resources.Load(String.Format("Textures/Prizes/Prizes{0}", machine_type.ToString()), typeof(Texture2D)) as Texture2D);
			m_machine_prize_atlases[machine_type] = atlas;
		}

		return atlas;
	}

	/// <summary>
	/// Defaults to the HUD root; UIBase types count when IsShowing, inactive children included,
	/// while other components count only when found on active children with activeSelf set.
	/// </summary>
	public bool is_active<T>(Transform root = null) where T : Component {
		if (root == null) {
			root = m_hud_root.transform;
		}

		if (root != null) {
			if (typeof(T).IsSubclassOf(typeof(UIBase))) {
				// The cast works through array covariance because T is known to derive from UIBase
				// on this branch.
				UIBase[] ui_base = root.GetComponentsInChildren<T>(true) as UIBase[];
				foreach (UIBase child in ui_base) {
					if (child.IsShowing) {
						return true;
					}
				}
			} else {
				foreach (T child in root.GetComponentsInChildren<T>()) {
					if (child.gameObject.activeSelf) {
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Priority order is tutorial, then popup, then screen (only while HUDTop input is enabled);
	/// with nothing open it returns to ScreenMachines only when the rope and claw are both idle.
	/// </summary>
	public void navigate_backwards() {
		if (MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active()) {
			MonoBehaviourSingleton<TutorialManager>.Instance.navigate_backwards();
		} else if (MonoBehaviourSingleton<PopupManager>.Instance.is_any_active()) {
			MonoBehaviourSingleton<PopupManager>.Instance.navigate_backwards();
		} else if (MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active()) {
			if (HUDTop.InputDisabled == false) {
				MonoBehaviourSingleton<ScreenManager>.Instance.navigate_backwards();
			}
		} else if (HUDTop.InputDisabled == false && MonoBehaviourSingleton<Rope>.Instance.State == RopeState.Idle && ClawManager.Current.State == ClawState.Idle) {
			// Last resort, go back to the Lobby.
			MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().show();
		}
	}

	private void on_android_back_button_listener() {
		// Play the standard button minor click.
		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.ButtonMinor);

		navigate_backwards();
	}

	private void on_android_menu_button_listener() {
		// Play the standard button minor click.
		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.ButtonMinor);

		// The menu button toggles settings: it closes them if open, and otherwise opens them only
		// when no popup or tutorial is up and HUD input is enabled.
		if (MonoBehaviourSingleton<PopupManager>.Instance.is_active<PopupSettings>()) {
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupSettings>().dismiss();
		} else if (HUDTop.InputDisabled == false && MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() == false && MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active() == false) {
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupSettings>().show();
		}
	}

	private void on_machine_setup_complete_listener(Machine machine) {
		// Hide the transition screen.
		NGUITools.SetActive(m_loading, false);

		// Show the HUDBottom here. There is a piece of logic that shows the ItemReward screen after the Play again button is
		// shown - if the Play Again button is shown first, it looks bad.
		HUDBottom.show();
		// HUDBottom is shown before HUDTop and Toaster, as the comment above requires.
		HUDTop.show();
		Toaster.show();

		// Open up the fly offs once transition is closed, and the ScreenWorld is loaded fully.
		MonoBehaviourSingleton<FlyoffManager>.Instance.toggle_all_depths(true);
	}

	private void on_machine_setup_start_listener(Machine machine) {
		// Show the transition screen.
		NGUITools.SetActive(m_loading, true);
		m_loading_label.text = StringDefinitions.get_loading_screen_string(); 	

		// The previous machine's prize texture is released only when switching to a different
		// machine, so reloading the same machine keeps its atlas.
		if (MachineManager.CurrentMachine != null && MachineManager.CurrentMachine != machine) {
			// Unload the atlas for the current machine.
			unload_atlas(MachineManager.CurrentMachine.MachineType);
		}

		// Hide the HUDBottom.
		if (is_active<HUDBottom>()) {
			HUDBottom.dismiss();
		}

		// Hide the HUDTop.
		if (is_active<HUDTop>()) {
			HUDTop.dismiss();
		}

		// Hide the Toaster.
		if (is_active<Toaster>()) {
			Toaster.dismiss();
		}

		// Hide all popups BUT the transition screen.
		MonoBehaviourSingleton<PopupManager>.Instance.dismiss_all();

		// Close the fly offs.
		MonoBehaviourSingleton<FlyoffManager>.Instance.toggle_all_depths(false);
	}

	private void on_screen_dismiss_listener(ScreenBase screen) {
		// When the last screen dismisses, open up the FlyoffDepth.World.
		if (MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() == false && Main.IsWorldSetup) {
			MonoBehaviourSingleton<FlyoffManager>.Instance.toggle_depth(FlyoffDepth.World, true);
			HUDBottom.show();
		}
	}

	private void on_screen_show_listener(ScreenBase screen) {
		// When a screen is shown, close the FlyoffDepth.World and the HUDBottom.
		if (is_active<HUDBottom>()) {
			MonoBehaviourSingleton<FlyoffManager>.Instance.toggle_depth(FlyoffDepth.World, false);
			HUDBottom.dismiss();
		}
	}

	private void on_unavailable_button_listener() {
		if (UIButton.current != null) {
			// The nearest UIBase ancestor of the clicked button is asked to recheck its
			// input-disable requests; the sound plays even when no ancestor is found.
			UIBase ui_base = NGUITools.FindInParents<UIBase>(UIButton.current.transform);
			if (ui_base != null) {
				ui_base.validate_disable_input_requests();
			}

			MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.GrabButtonInsufficient);
		}
	}

	public void open_url(string url) {
		// Null or empty URLs are ignored; offline, a message is shown in English or, for any other
		// language, the non-English text below.
		if (string.IsNullOrEmpty(url) == false) {
			if(NetworkStateManager.isConnected == true)
			{
				Application.OpenURL(url);
			}
			else
			{
				if(LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
					MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("Error", "Internet Connection Required");
				else
					MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("错 误", "必须链接网络！");
			}
		}
	}

	void Start() {
		// A coroutine runs synchronously up to its first yield, so the show calls in
		// wait_to_show_coroutine execute within this Start call.
		StartCoroutine(wait_to_show_coroutine());

	}

	// Unloads the atlas textures.
	public void unload_atlas(MachineType machine_type) {
		// Runs as a coroutine so the release happens at end of frame rather than mid-frame.
		StartCoroutine(unload_atlas_coroutine(machine_type));
	}

	IEnumerator unload_atlas_coroutine(MachineType machine_type) {
		yield return new WaitForEndOfFrame();

		UIAtlas atlas = null;
		// Clears the material's texture before unloading it, then sets the cache entry to null
		// rather than removing it, so get_atlas reloads the texture next time.
		if (m_machine_prize_atlases.TryGetValue(machine_type, out atlas) && atlas != null) {
			Texture texture = atlas.spriteMaterial.mainTexture;
			atlas.spriteMaterial.mainTexture = null;
			Resources.UnloadAsset(texture);

			m_machine_prize_atlases[machine_type] = null;
			// Tells NGUI the atlas changed so widgets using it refresh after the texture is gone.
			atlas.MarkAsChanged();
		}
	}

	IEnumerator wait_to_show_coroutine() {
		// Show the screen after all the Start functions have run, and essential objects have been created.
		HUDTop.show();
		Toaster.show();
		MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().show();

		// Only debug builds create the debug widget, and only after waiting one fixed update.
		if (Debug.isDebugBuild) {
			yield return new WaitForFixedUpdate();
			UIManager.WidgetDebug.init();
		}
		yield return null;
	}
}
