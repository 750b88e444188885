/*
 * A tutorial step that follows TutorialJoystick00 and points the player at one world object to aim
 * for. When shown, it moves the targeter back to its cached spot and picks the spawned object
 * closest to it. It guarantees the claw's next grip on that object and asks the TutorialManager to
 * focus it. It dismisses itself once the player targets that focused object. Registration
 * subscribes only while the step is incomplete, and the step's completion is tied to
 * TutorialToastPrizeLine01.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialJoystick01 : TutorialBase
{
    /// <summary>
    /// Filled by cache() from the targeter's scene position and written back in on_show_start, so
    /// each showing measures from the same point even if the targeter was moved since.
    /// </summary>
    [SerializeField] private Vector3 m_targeter_position = MathHelper.VECTOR3_ZERO;
    [SerializeField] private SphereCollider m_targeter;
    [SerializeField] private string m_target_id;

    public override void cache()
    {
        m_targeter_position = m_targeter.transform.position;
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        m_targeter.transform.position = m_targeter_position;

        // Candidates fall back in three steps: objects named m_target_id, then objects holding
        // LootPrize loot, and, if both lists are empty, every spawned object.
        List<WorldObject> targets = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(delegate(WorldObject x)
        {
            return x.name == m_target_id;
        });
        if (targets.Count == 0)
        {
            targets = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(delegate(WorldObject x)
            {
                return x.LootReference is LootPrize;
            });
        }
        WorldObject wo = GameHelperPC2.calculate_closest_collision(m_targeter, targets.Count > 0 ? targets : MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects, float.MaxValue);
        ClawManager.Current.guarantee_next_grip(wo);
        MonoBehaviourSingleton<TutorialManager>.Instance.focus_on_world_object(wo);
        
        // These static subscriptions are removed by on_self_dismiss_listener, or by the targeted
        // listener if this component was destroyed first.
        WorldObject.on_world_object_targeted_event += on_world_object_targeted_listener;
        TutorialBase.on_tutorial_dismiss_event += on_self_dismiss_listener;
    }

    private void on_self_dismiss_listener(TutorialBase tutorial)
    {
        if (tutorial == this)
        {
            TutorialBase.on_tutorial_dismiss_event -= on_self_dismiss_listener;
            WorldObject.on_world_object_targeted_event -= on_world_object_targeted_listener;
        }
    }

    private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
    {
        // Unsubscribes on the first TutorialJoystick00 dismissal, so one registration shows this
        // step at most once.
        if (tutorial.GetType() == typeof(TutorialJoystick00))
        {
            TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialJoystick01>();
        }
    }

    private void on_world_object_targeted_listener(WorldObject target)
    {
        // Unity's == reports a destroyed component as null, so a leftover static subscription
        // detaches itself here instead of using the dead object.
        if (this == null)
        {
            WorldObject.on_world_object_targeted_event -= on_world_object_targeted_listener;
            TutorialBase.on_tutorial_dismiss_event -= on_self_dismiss_listener;
            return;
        }
        // Only targeting the object the manager currently focuses ends the step; the listener is
        // removed before dismiss() so it cannot fire again.
        if (target == MonoBehaviourSingleton<TutorialManager>.Instance.CurrentFocusObject)
        {
            WorldObject.on_world_object_targeted_event -= on_world_object_targeted_listener;
            dismiss();
        }
    }

    public static void register()
    {
        // The two-type check clears this step's completion flag while TutorialToastPrizeLine01 is
        // incomplete, so the step keeps being registered until that later tutorial is done.
        if (!MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialJoystick01, TutorialToastPrizeLine01>())
        {
            TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
        }
    }
}
