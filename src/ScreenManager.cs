/*
 * Keeps one instance per screen type and a stack of showing screens. Screens are created from
 * prefabs on first request and parented under m_screens_root. ScreenBase show and dismiss events
 * drive the stack: a pushed screen hides the one beneath it, and when the top leaves, the screen
 * below is reactivated and refreshed. The world camera is off while any screen is stacked and
 * comes back when the stack empties and the world is set up; back navigation and input toggling
 * target the top of the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using InputHandlerMessage = InputEventData;

public class ScreenManager : MonoBehaviourSingleton<ScreenManager>
{
    [SerializeField]                                    private Transform                                   m_screens_root;
    /// <summary>
    /// Ordered bottom to top; the last item is the visible screen.
    /// </summary>
    private List<ScreenBase>                            m_screen_stack                                      = new List<ScreenBase>();
    /// <summary>
    /// Cache keyed by the type requested in get&lt;T&gt;.
    /// </summary>
    private Dictionary<Type, ScreenBase>                m_screens                                           = new Dictionary<Type, ScreenBase>();  
    
    // Private Functions //////////////////////////////////////////////////////
    private void Awake()
    {
        MonoBehaviourSingleton<ScreenManager>.Instance = this;

        ScreenBase.on_screen_show_event += on_screen_show_listener;
        ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
    }
    
    /// <summary>
    /// Returns false when the machines screen is the only one stacked, so that base screen stays;
    /// otherwise dismisses the top and returns true, or false for an empty stack. The stack itself
    /// changes when the dismiss event reaches on_screen_dismiss_listener.
    /// </summary>
    public bool dismiss_top_screen()
    {
        // We do not dismiss the machine screen.
        if (m_screen_stack.Count == 1 && m_screen_stack[0] == get<ScreenMachines>())
            return false;
        
        if (m_screen_stack.Count > 0)
        {
            m_screen_stack[m_screen_stack.Count - 1].dismiss();
            return true;
        }
        
        return false;
    }
    
	public T get<T>() where T : ScreenBase
	{
        ScreenBase screen = null;
        
        if (m_screens.TryGetValue(typeof(T), out screen) == false)
            screen = (ScreenBase)instantiate_screen<T>();         // Instance is not initialized automatically.

		return screen as T;
	}
    
    // This is only called the very first time a given screen is requested.
    private T instantiate_screen<T>() where T : ScreenBase
    {
        var screen = (ScreenBase)UIPrefabReferences.instantiate<T>(true);
        
        GameHelper.add_child_to_parent(screen.transform, m_screens_root, true);
        
        m_screens[typeof(T)] = screen;
        
        return screen as T;
    }
    
    /// <summary>
    /// Checks UIManager first; for a type derived from ScreenBase it also requires that screen's
    /// object to be active, which may create the screen through get&lt;T&gt;. For T equal to
    /// ScreenBase itself, IsSubclassOf is false, so only the UIManager check counts.
    /// </summary>
    public bool is_active<T>() where T : ScreenBase
    {
        if (MonoBehaviourSingleton<UIManager>.Instance.is_active<T>(m_screens_root) == false)
            return false;
        
        // If type is specificly a screen, check whether its object is active.
        if (typeof(T).IsSubclassOf(typeof(ScreenBase)))
        {
            T screen = get<T>();
            return screen.gameObject.activeSelf;
        }

        return true;
    }
    
    public bool is_any_active()
    {
        foreach (var screen in m_screen_stack)
        {
            if (screen.IsShowing == true)
                return true;
        }
        
        return is_active<ScreenBase>();
    }

    public void navigate_backwards()
    {
        if (m_screen_stack.Count > 0)
            m_screen_stack[m_screen_stack.Count - 1].navigate_backwards();
    }

    /// <summary>
    /// Removing a screen exposes the next one down, which is reactivated and refreshed; with none
    /// left, the world camera returns only if the world is set up.
    /// </summary>
    private void on_screen_dismiss_listener(ScreenBase screen)
    {
        if (screen != null && m_screen_stack.Contains(screen))
        {
            m_screen_stack.Remove(screen);
            
            if (m_screen_stack.Count > 0)
            {
                NGUITools.SetActive(m_screen_stack[m_screen_stack.Count - 1], true);
                m_screen_stack[m_screen_stack.Count - 1].refresh();
            }
            else if (Main.IsWorldSetup == true)
            {
                Main.Camera.enabled = true;
            }
        }
    }

    private void on_screen_show_listener(ScreenBase screen)
    {
        // A screen already in the stack is not pushed twice.
        if (screen != null && m_screen_stack.Contains(screen) == false)
        {
            if (m_screen_stack.Count > 0)
            {
                // Disable the screen input and hide, as it will be covered by the incoming screen.
                NGUITools.SetActive(m_screen_stack[m_screen_stack.Count - 1], false);
            }
            else
            {
                Main.Camera.enabled = false;
            }
            
            m_screen_stack.Add(screen);
        }
    }

    public bool toggle_input_top_screen(MonoBehaviour requester, bool enable)
    {
        // Returns false when no screen is stacked; otherwise input is enabled or disabled for the
        // given requester.
        if (m_screen_stack.Count <= 0)
            return false;
        
        var screen = m_screen_stack[m_screen_stack.Count - 1];
        
        if (enable == true)
            screen.enable_input(requester);
        else
            screen.disable_input(requester);
        
        return true;
    }
}
