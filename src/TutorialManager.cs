/*
 * The singleton behind the tutorials. It stores each tutorial's completion as a saved bool keyed
 * by type name. It follows the static TutorialBase show and dismiss events to keep a stack of
 * shown tutorials, fade the background and mark tutorials complete. It can highlight one world
 * object with an arrow, a pulsing light and a dimmed world light, driven by a coroutine. Until
 * TutorialToastPrizeLine01 is completed, saving stays off and HUD input is locked; dismissing that
 * tutorial switches both. Awake hooks the first HUD bottom show, and Start subscribes to the
 * tutorial events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class TutorialManager : MonoBehaviourSingleton<TutorialManager>
{
    /// <summary>
    /// A key is this prefix plus the tutorial type's full name, e.g.
    /// "TutorialManager::TutorialJoystick01" for a type with no namespace.
    /// </summary>
    public const string TUTORIAL_PREFIX_SAVE_KEY = "TutorialManager::";

    [SerializeField] private Transform m_tutorials_root;
    [SerializeField] private TutorialArrow m_arrow_prefab;
    [SerializeField] private Light m_light;
    [SerializeField] private float m_light_intensity_rate;
    [SerializeField] private float m_light_intensity_min;
    [SerializeField] private float m_light_intensity_max;
    [SerializeField] private float m_intensity_for_world_light;
    [SerializeField] private float m_default_target_duration;
    [SerializeField] private Material m_focus_material;
    [SerializeField] private UITweener[] m_tween_fade_background;

    /// <summary>
    /// Static, so the Overlay getter builds one instance on first use, parents it under the
    /// singleton's tutorials root and returns that instance afterwards.
    /// </summary>
    private static TutorialOverlay s_tutorial_overlay;

    /// <summary>
    /// Tutorials are added on their show event and removed on their dismiss event; the last entry
    /// receives navigate_backwards, and the first is dismissed by the debug toggle.
    /// </summary>
    private List<TutorialBase> m_tutorial_stack = new List<TutorialBase>();
    /// <summary>
    /// Non-null while HUD input is locked; the same object is the key given to disable_input and
    /// enable_input on the HUD bottom, HUD top and toaster.
    /// </summary>
    private GameObject m_ui_lockdown;
    private bool m_light_increasing;

    private WorldObject m_current_focus_object;
    private TutorialArrow m_arrow;
    private Coroutine m_focus_coroutine;

    public WorldObject CurrentFocusObject { get { return m_current_focus_object; } }

    public TutorialOverlay Overlay
    {
        get
        {
            if (s_tutorial_overlay == null)
            {
                s_tutorial_overlay = UIPrefabReferences.instantiate<TutorialOverlay>();
                GameHelper.add_child_to_parent(s_tutorial_overlay.transform, MonoBehaviourSingleton<TutorialManager>.Instance.m_tutorials_root);
            }
            return s_tutorial_overlay;
        }
    }

    private void Awake()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance = this;
        // Before Main.Start registers the tutorials: the lockdown is in place when the tutorials' HUD listeners run.
        HUDBottom.on_hud_bottom_show_event += on_hud_bottom_show_listener;
    }

    public void debug_toggle_all_tutorials(bool value, bool core)
    {
        // Reflection walks every subclass of TutorialBase in its assembly; only those whose core
        // status equals the core argument get their flag set to value.
        foreach (Type type in Assembly.GetAssembly(typeof(TutorialBase)).GetTypes().Where(t => t != typeof(TutorialBase) && typeof(TutorialBase).IsAssignableFrom(t)).ToList())
        {
            if (is_core_tutorial(type) == core)
            {
                SaveSystem.set_bool(TUTORIAL_PREFIX_SAVE_KEY + type.ToString(), value);
            }
        }

        // After toggling core flags, only the first tracked tutorial is dismissed.
        if (core && m_tutorial_stack.Count > 0)
        {
            m_tutorial_stack[0].dismiss();
        }
    }

    /// <summary>
    /// Loops once per fixed update until the focus is cleared or the duration runs out, then
    /// removes the focus. The arrow follows the top of the object's collider, converted from a
    /// world point to a main-camera screen point and then to a UI-camera world point.
    /// </summary>
    private IEnumerator focus_coroutine(float duration)
    {
        m_light.gameObject.SetActive(true);
        while (m_current_focus_object != null && duration > 0f)
        {
            Vector3 anchor = m_current_focus_object.transform.position + new Vector3(0f, m_current_focus_object.collider.bounds.extents.y, 0f);
            Vector3 screen_position = Main.Camera.WorldToScreenPoint(anchor);

            m_arrow.Visual.transform.position = UICamera.mainCamera.ScreenToWorldPoint(screen_position);

            // The light ping-pongs and can pass each bound by one rate step: with min 1, max 2 and
            // rate 0.5, the intensity swings between 0.5 and 2.5.
            if (m_light.intensity > m_light_intensity_max)
            {
                m_light_increasing = false;
            }
            else if (m_light.intensity < m_light_intensity_min)
            {
                m_light_increasing = true;
            }

            m_light.intensity += m_light_intensity_rate * (m_light_increasing ? 1f : -1f);

            // The countdown halts while the world is paused; with the default float.MaxValue,
            // subtracting deltaTime leaves the value unchanged, so such a focus lasts until
            // cleared.
            if (!Main.IsWorldPaused)
            {
                duration -= Time.deltaTime;
            }
            yield return new WaitForFixedUpdate();
        }
        remove_focus_on_world_object();
    }

    /// <summary>
    /// Does nothing when the arrow prefab or the target is null. Otherwise it replaces any current
    /// focus: the old coroutine stops, the old object returns to the WorldObject layer, and the
    /// arrow is created once and then reused.
    /// </summary>
    public void focus_on_world_object(WorldObject target, float duration = float.MaxValue)
    {
        if (m_arrow_prefab != null && target != null)
        {
            if (m_focus_coroutine != null)
            {
                StopCoroutine(m_focus_coroutine);
            }
            if (m_current_focus_object != null)
            {
                m_current_focus_object.MeshLayer = LayerDefinitions.WorldObject;
            }
            m_current_focus_object = target;
			target.add_material(m_focus_material);
			target.MeshLayer = LayerDefinitions.Tutorial;

            if (m_arrow == null)
            {
                m_arrow = (UnityEngine.Object.Instantiate((m_arrow_prefab).gameObject) as GameObject).GetComponent<TutorialArrow>(); 
                GameHelper.add_child_to_parent(m_arrow.transform, MonoBehaviourSingleton<TutorialManager>.Instance.m_tutorials_root);
            }

            // Dims the world light while focusing; remove_focus_on_world_object reverts it.
            MonoBehaviourSingleton<LightForWorld>.Instance.Intensity = m_intensity_for_world_light;
            m_focus_coroutine = StartCoroutine(focus_coroutine(duration));
        }
    }

    public bool has_completed_tutorial<T>()where T : TutorialBase
    {
        return SaveSystem.get_bool(TUTORIAL_PREFIX_SAVE_KEY + typeof(T).ToString(), false);
    }

    /// <summary>
    /// Clears T's flag in the save whenever U is incomplete and then reports T, so T counts as done
    /// only once U is done too.
    /// </summary>
    public bool has_completed_tutorial<T, U>() where T : TutorialBase where U : TutorialBase
    {
        if (!has_completed_tutorial<U>())
        {
            SaveSystem.set_bool(TUTORIAL_PREFIX_SAVE_KEY + typeof(T).ToString(), false);
        }
        return has_completed_tutorial<T>();
    }

    public bool has_completed_tutorial(TutorialBase tutorial)
    {
        return SaveSystem.get_bool(TUTORIAL_PREFIX_SAVE_KEY + tutorial.GetType().ToString(), false);
    }

    public bool is_active<T>()where T : TutorialBase
    {
        return UIManager.Instance.is_active<T>(m_tutorials_root);
    }

    /// <summary>
    /// Reports busy while the input lockdown exists, while any tracked tutorial is showing, or when
    /// the UI manager finds an active TutorialBase under the tutorials root.
    /// </summary>
    public bool is_any_active()
    {
        if (m_ui_lockdown != null)
        {
            return true;
        }
        foreach (TutorialBase tutorial in m_tutorial_stack)
        {
            if (tutorial.IsShowing)
            {
                return true;
            }
        }
        return is_active<TutorialBase>();
    }

    public bool is_core_tutorial(Type type)
    {
        // The seven core types; debug_toggle_all_tutorials uses this to split core tutorials from
        // the rest.
        if(type != typeof(TutorialScreenMachine00) && type != typeof(TutorialHUDBottomGrab00) && 
		type != typeof(TutorialHUDBottomGrab01) && type != typeof(TutorialJoystick00) && 
		type != typeof(TutorialJoystick01) && type != typeof(TutorialToastPrizeLine00) && 
		type != typeof(TutorialToastPrizeLine01))
        {
            return false;
        }
        return true;
    }

    public void navigate_backwards()
    {
        if (m_tutorial_stack.Count > 0)
        {
            // Back navigation goes to the most recently shown tracked tutorial.
            m_tutorial_stack[m_tutorial_stack.Count - 1].navigate_backwards();
        }
    }

    private void on_hud_bottom_claws_clicked_listener()
    {
        // Focuses the claw capsule for m_default_target_duration only if the claw capsule is
        // unlocked, exactly one claw is owned and none has been sold; if Find returns null, the
        // focus call does nothing.
        if (MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType.Claw) && MonoBehaviourSingleton<ClawInventory>.Instance.Claws.Count == 1
                && Statistics.NumClawSold == 0)
        {
            focus_on_world_object(MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.Find(delegate(WorldObject x) { 
                return x.LootReference is LootCapsuleClaw;
            }), m_default_target_duration);
        }
    }

    private void on_hud_bottom_show_listener()
    {
        // Unsubscribes first, so the lockdown is considered only on the first HUD bottom show.
        HUDBottom.on_hud_bottom_show_event -= on_hud_bottom_show_listener;
        if (!has_completed_tutorial<TutorialToastPrizeLine01>())
        {
            m_ui_lockdown = new GameObject();
            m_ui_lockdown.name = "TutorialManager::UILockdown";
            UIManager.HUDBottom.disable_input(m_ui_lockdown);
            UIManager.HUDTop.disable_input(m_ui_lockdown);
            UIManager.Toaster.disable_input(m_ui_lockdown);
        }
    }

    private void on_tutorial_dismiss_listener(TutorialBase tutorial)
    {
        UIHelper.play_tweens(m_tween_fade_background, false, false);
        if (tutorial != null && m_tutorial_stack.Contains(tutorial))
        {
            m_tutorial_stack.Remove(tutorial);
        }
        // The dismissed tutorial is marked complete in the save whether or not it was tracked.
        SaveSystem.set_bool(TUTORIAL_PREFIX_SAVE_KEY + tutorial.GetType().ToString(), true);

        // Completing TutorialToastPrizeLine01 turns saving on and lifts the input lockdown; Start
        // reads the same flag, so a player who already finished it starts with saving on and no
        // lockdown.
        if (!Main.IsSavingEnabled && has_completed_tutorial<TutorialToastPrizeLine01>())
        {
            Main.IsSavingEnabled = true;
            
            if (m_ui_lockdown != null)
            {
                UIManager.HUDBottom.enable_input(m_ui_lockdown);
                UIManager.HUDTop.enable_input(m_ui_lockdown);
                UIManager.Toaster.enable_input(m_ui_lockdown);
                // Once destroyed, the field compares equal to null under Unity's ==, so
                // is_any_active stops counting the lockdown.
                GameObject.Destroy(m_ui_lockdown);
            }
        }
    }

    private void on_tutorial_show_listener(TutorialBase tutorial)
    {
        if (tutorial.UsesFadedBackground)
        {
            UIHelper.play_tweens(m_tween_fade_background, true, false);
        }

        // Each tutorial is tracked at most once.
        if (tutorial != null && !m_tutorial_stack.Contains(tutorial))
        {
            m_tutorial_stack.Add(tutorial);
        }
    }

    /// <summary>
    /// Also called when the focus coroutine ends. It works with nothing focused: the world light is
    /// reverted and the spotlight hidden on every call.
    /// </summary>
    public void remove_focus_on_world_object()
    {
        MonoBehaviourSingleton<LightForWorld>.Instance.revert();
        m_light.gameObject.SetActive(false);
        if (m_current_focus_object != null)
        {
            m_current_focus_object.MeshLayer = LayerDefinitions.WorldObject;
            m_current_focus_object = null;
        }
        if (m_arrow != null)
        {
            UnityEngine.Object.Destroy(m_arrow.gameObject);
        }
        m_arrow = null;
    }

    public void reset_tutorial<T>() where T : TutorialBase
    {
        if (has_completed_tutorial<T>())
        {
            SaveSystem.set_bool(TUTORIAL_PREFIX_SAVE_KEY + typeof(T).ToString(), false);
            // Clears the flag and, by reflection, calls T's public static register() if T has one,
            // so its trigger listeners subscribe again; nothing happens if T was not completed.
            MethodInfo register = typeof(T).GetMethod("register");
            if (register != null)
            {
                register.Invoke(null, null);
            }
        }
    }

    public void show_tutorial<T>() where T : TutorialBase
    {
        // A completed tutorial is never instantiated again; a new instance is parented under the
        // tutorials root before show() runs.
        if (!has_completed_tutorial<T>())
        {
            TutorialBase tutorial = UIPrefabReferences.instantiate<T>();
            if (tutorial != null)
            {
                GameHelper.add_child_to_parent(tutorial.transform, m_tutorials_root);
                tutorial.show();
            }
        }
    }

    public void skip_tutorial<T>() where T : TutorialBase
    {
        // Marks T complete without showing it or raising any tutorial event.
        SaveSystem.set_bool(TUTORIAL_PREFIX_SAVE_KEY + typeof(T).ToString(), true);
    }

    private void Start()
    {
        // Saving starts enabled only for players who have completed TutorialToastPrizeLine01.
        Main.IsSavingEnabled = has_completed_tutorial<TutorialToastPrizeLine01>();

        HUDBottom.on_button_claws_clicked_event += on_hud_bottom_claws_clicked_listener;
        TutorialBase.on_tutorial_show_event += on_tutorial_show_listener;
        TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
    }
}
