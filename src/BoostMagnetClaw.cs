/*
 * Magnet claw boost that drives the current claw's magnet effect and sound. The effect starts on a
 * ClawBonus activation, or on a grip while the boost is active. It stops on a failed grip, when
 * the claw opens, or when an object is lost on return. The class also exposes magnet settings,
 * per-object drop weights by loot kind, and a weighted random count of objects to drop.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoostMagnetClaw : Boost
{
    #region Variables - Inspector

    [SerializeField] private float m_magnet_strength;
    [SerializeField] private int m_objects_grabbed;
    [SerializeField] private MagnetEffectDropData[] m_drop_data;

    [SerializeField] private int m_capsule_resource_weight;
    [SerializeField] private int m_capsule_boost_weight;
    [SerializeField] private int m_capsule_claw_weight;

    #endregion

    #region Properties

    public float MagnetStrength
    {
        get { return m_magnet_strength; }
    }

    public int ObjectsGrabbed
    {
        get { return m_objects_grabbed; }
    }

    #endregion

    #region Methods

    public override void activate(BoostActivationType type, float? time = null)
    {
        base.activate(type, time);

        // Only ClawBonus activations start the magnet immediately; other activations wait for the
        // next successful grip.
        if (type == BoostActivationType.ClawBonus)
        {
            ClawManager.Current.EffectMagnet.start_effect();
            MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.MagnetPull);
        }          
    }

    protected override void Awake()
    {
        base.Awake();

        ClawLogic.on_grip_event += on_grip_listener;
        ClawLogic.on_grip_failed_event += on_grip_failed_listener;
        ClawLogic.on_claw_state_change_event += on_claw_state_change_listener;
    }

    public int get_object_drop_weight(WorldObject world_object)
    {
        // Prizes use their rarity cast to int as the weight. The three capsule kinds use the
        // inspector weights, and any other loot weighs 0.
        var loot_prize = world_object.LootReference as LootPrize;
        if (loot_prize != null)
            return (int)loot_prize.Rarity;
        else if (world_object.LootReference is LootCapsuleResource)
            return m_capsule_resource_weight;
        else if (world_object.LootReference is LootCapsuleBoost)
            return m_capsule_boost_weight;
        else if (world_object.LootReference is LootCapsuleClaw)
            return m_capsule_claw_weight;

        return 0;
    }

    public int get_random_objects_to_drop()
    {
        // WeightedObjectHelper picks one entry of m_drop_data, and its ObjectsDropped count is
        // returned.
        return WeightedObjectHelper.get_random_weighted_entry(m_drop_data).ObjectsDropped;
    }

    private void on_claw_state_change_listener(ClawState claw_state)
    {
        if (claw_state == ClawState.Opening || claw_state == ClawState.ObjectLostOnReturn)
            ClawManager.Current.EffectMagnet.stop_effect();
    }

    private void on_grip_failed_listener(WorldObject world_object)
    {
        // The effect is stopped on every failed grip, whether or not the boost is active.
        ClawManager.Current.EffectMagnet.stop_effect();
    }

    private void on_grip_listener(List<WorldObject> world_objects)
    {
        if(IsActive)
        {
            ClawManager.Current.EffectMagnet.start_effect();
            MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.MagnetPull);
        }            
    }

    #endregion
}
