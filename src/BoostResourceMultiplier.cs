/*
 * Resource multiplier boost that adds an effect material to resource-capsule world objects while
 * it is active and animates the material's float properties. Activation and a finished object load
 * start the effect coroutine, and capsules spawned during the boost get the material at once. The
 * coroutine repeats the interpolations until the boost ends, then removes the material from every
 * spawned capsule.
 */
using System.Collections;
using UnityEngine;

public class BoostResourceMultiplier : Boost
{
    #region Variables - Inspector

    [SerializeField] private Material m_effect_material;
    [SerializeField] private MaterialPropertyFloatInterpolationData[] m_float_interpolations;

    #endregion

    #region Variables

    bool m_effect_coroutine_active;

    #endregion

    #region Methods

    public override void activate(BoostActivationType type, float? time = null)
    {
        base.activate(type, time);
        // Every activation starts a coroutine, but only the first one while the flag is clear runs
        // the animation loop; later ones just reapply the materials.
        StartCoroutine(resource_capsule_effect_coroutine());
    }

    private void add_effect_material(WorldObject world_object)
    {
        if (world_object != null && world_object.LootReference is LootCapsuleResource)
        {
            world_object.add_material(m_effect_material);
        }
    }

    private void remove_effect_material()
    {
        foreach (WorldObject wobj in MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects)
        {
            if (wobj.LootReference is LootCapsuleResource)
            {
                wobj.remove_material(m_effect_material);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        WorldObjectFactory.on_object_spawned_event += on_object_spawned_listener;
        WorldObjectFactory.on_objects_loaded_event += on_objects_loaded_listener;
    }

    private void on_object_spawned_listener(WorldObject world_object)
    {
        if (IsActive)
        {
            add_effect_material(world_object);
        }
    }

    private void on_objects_loaded_listener()
    {
        if (IsActive)
        {
            StartCoroutine(resource_capsule_effect_coroutine());
        }
    }

    private void on_world_object_untargeted_listener(WorldObject obj)
    {
        if (IsActive)
        {
            add_effect_material(obj);
        } 
    }

    private IEnumerator resource_capsule_effect_coroutine()
    {
        // Materials are applied before the flag check, so every run marks the capsules that are
        // currently spawned.
        MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.ForEach(x => add_effect_material(x));

        // Only one coroutine animates at a time. An empty interpolation array also stops here, so
        // the removal below is not reached.
        if (!m_effect_coroutine_active && m_float_interpolations.Length > 0)
            m_effect_coroutine_active = true;
        else
            yield break;

        do
        {
            while (m_effect_coroutine_active && IsActive)
            {
                // All entries but the last start in parallel. Each pass then waits only on the
                // last entry's coroutine.
                for (int i = 0; i < m_float_interpolations.Length - 1; i++)
                {
                    StartCoroutine(m_float_interpolations[i].interpolate_coroutine(m_effect_material));
                }
                yield return StartCoroutine(m_float_interpolations[m_float_interpolations.Length - 1].interpolate_coroutine(m_effect_material));
            }
        }
        while (IsActive);
        // Clearing the flag lets the next activation start the loop again, before the material is
        // stripped from the spawned capsules.
        m_effect_coroutine_active = false;
        remove_effect_material();
    }

    #endregion
}
