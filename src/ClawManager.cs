/*
 * Holds the active claw and replaces it using saved claw data. Claw definitions come, sorted, from
 * components on the manager's own object and are looked up by UniqueID. set_current_claw swaps at
 * once: it builds the new claw, copies the old one's position, destroys the old claw and attaches
 * the rope. swap_to_claw instead waits until the world is unpaused, opens the claw or sends the
 * rope away, and then follows rope states, so the change happens as the rope enters and the swap
 * finishes once the claw matches or the rope retracts. Current is a static shortcut to the
 * singleton's claw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnitTest;

public class ClawManager : MonoBehaviourSingleton<ClawManager>
{
    [SerializeField]
    private GameObject m_claw_bonus_effects;
    private Transform m_transform;
    private List<ClawResourceDefinition> m_claw_resource_definitions;
    private ClawLogic m_current_claw;
    private ClawSaveData m_pending_data;
    public static event Action on_claw_swap_begin_event;
    public static event Action on_claw_swap_complete_event;
    private void Awake()
    {
        MonoBehaviourSingleton<ClawManager>.Instance = this;
        m_transform = transform;
        // The list is a copy of the sorted result, so that order decides getEndDefinition and
        // which entry the lookup finds first.
        m_claw_resource_definitions = new List<ClawResourceDefinition>(SortingHelper.get_sorted_component_list<ClawResourceDefinition>(this.gameObject, false));
    }
    public ClawResourceDefinition getEndDefinition()
    {
        // Returns the last definition in sorted order; an empty list throws.
        return m_claw_resource_definitions[m_claw_resource_definitions.Count - MathHelper.INT_ONE];
    }
    public ClawResourceDefinition get_random_resource_definition()
    {
        return UtilityHelper.get_random_object<ClawResourceDefinition>(m_claw_resource_definitions);
    }
    public ClawResourceDefinition get_resource_definition(string claw_definition_id)
    {
        foreach (ClawResourceDefinition claw_definition in m_claw_resource_definitions)
        {
            if (claw_definition.UniqueID == claw_definition_id)
            {
                return claw_definition;
            }
        }
        // The first definition whose UniqueID matches is returned; null when none does.
        return null;
    }
    private void on_rope_state_change_listener(RopeState rope_state)
    {
        if (rope_state == RopeState.Entering)
        {
            // The pending claw is built as the rope starts entering.
            set_current_claw(m_pending_data);
        }
        else if (ClawInventory.Current.InstanceID == m_pending_data.InstanceID || rope_state == RopeState.Retracted)
        {
            m_pending_data = null;
            Rope.on_rope_state_change_event -= on_rope_state_change_listener;
            if (ClawManager.on_claw_swap_complete_event != null)
            {
                ClawManager.on_claw_swap_complete_event();
            }
        }
    }
    public void on_world_setup()
    {
        set_current_claw(ClawInventory.Current);
    }
    public void set_current_claw(ClawSaveData data)
    {
        if ((data != null))
        {
            if ((Current != null))
            {
                if (Current.IsHoldingSomething)
                {
                    Current.open();
                }
                // Choosing the claw that is already current only opens a holding claw and rebuilds
                // nothing.
                if ((ClawInventory.Current != null && ClawInventory.Current.InstanceID == data.InstanceID))
                {
                    return;
                }
            }
            ClawResourceDefinition clawResourceDefinition = get_resource_definition(data.ResourceDefinitionID);
            if ((clawResourceDefinition != null))
            {
                ClawLogic clawResourceDefinitionLogic = clawResourceDefinition.request_claw_logic();
                if ((clawResourceDefinitionLogic != null))
                {
                    ClawLogic current = Current;
                    Current = clawResourceDefinitionLogic;
                    Current.transform.parent = m_transform;
                    // Example: instance 7 named Hook becomes "Current[007]Hook".
                    Current.name = ("Current[" + data.InstanceID.ToString("000") + "]" + data.DisplayName);
                    ClawHelper.Instance.apply_materials(Current.GetComponentsInChildren<MeshRenderer>(), clawResourceDefinition, data);
                    ClawInventory.Instance.set_current_claw(data);
                    if ((current != null))
                    {
                        // The new claw takes the old one's place before the old object is
                        // destroyed.
                        Current.transform.position = current.transform.position;
                        UnityEngine.Object.Destroy(current.gameObject);
                    }
                    Current.on_world_setup();
                    GameObject claw_bonus_effects = (UnityEngine.Object.Instantiate(m_claw_bonus_effects) as GameObject);
                    claw_bonus_effects.transform.parent = Current.transform;
                    GameHelper.reset_locals(claw_bonus_effects.transform);
                }
            }
        }
    }
    public void swap_to_claw(ClawSaveData data)
    {
        if ((data != null))
        {
            m_pending_data = data;
            this.StartCoroutine(this.swap_to_claw_coroutine());
        }
    }
    private IEnumerator swap_to_claw_coroutine()
    {
        do
        {
            // Waits at least one physics step, and keeps waiting while the world is paused.
            yield return new WaitForFixedUpdate();
        }
        while (Main.IsWorldPaused);
        if (ClawManager.on_claw_swap_begin_event != null)
        {
            ClawManager.on_claw_swap_begin_event();
        }
        // A claw that is holding something is opened; otherwise the rope is told to exit.
        if ((Current != null) && Current.IsHoldingSomething)
        {
            Current.open();
        }
        else
        {
            Rope.Instance.exit();
        }
        // Subscribed only at this point, so rope states from before the swap began are ignored.
        Rope.on_rope_state_change_event += this.on_rope_state_change_listener;
        yield return null;
    }
    public static ClawLogic Current
    {
        get { return MonoBehaviourSingleton<ClawManager>.Instance.m_current_claw; }
        private set { MonoBehaviourSingleton<ClawManager>.Instance.m_current_claw = value; }
    }
    public bool PendingSwap
    {
        get { return (m_pending_data != null); }
    }
}
