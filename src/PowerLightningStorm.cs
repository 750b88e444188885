/*
 * Runs the lightning storm power. On activation it rolls how many strikes to make. A coroutine
 * then, for each strike, picks a random idle world object whose loot is a LootCapsuleResource,
 * knocks back nearby bodies, plays a particle effect and thunder at the spot, and hands the target
 * to WorldObjectFactory.acquire. The wait between strikes shrinks geometrically with each strike,
 * and paused frames are not counted. Particle systems are pooled in m_lightning_particles, and new
 * ones alternate between two prefabs. When machine setup starts, the setup listener cancels the
 * storm and stops any playing particles.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//==============================================================================
// PowerLightningStorm
//==============================================================================
public class PowerLightningStorm : PowerBase
{
    /// <summary>
    /// Strikes that always happen before any chain roll adds more.
    /// </summary>
    [SerializeField] private int   m_base_num_strikes = 1;
    /// <summary>
    /// Number of independent rolls, each of which can add one strike, so the total ranges from
    /// m_base_num_strikes to m_base_num_strikes + m_num_chain_rolls.
    /// </summary>
    [SerializeField] private int   m_num_chain_rolls;
    /// <summary>
    /// Per-roll chance passed to GameHelper.chance_check is base + per_level * level, e.g. 0.2 +
    /// 0.1 * 3 = 0.5 at level 3.
    /// </summary>
    [SerializeField] private float m_chain_base_chance;
    [SerializeField] private float m_chain_chance_per_level;
    /// <summary>
    /// The wait after strike n is Random.Range(min, max) * m_interval_dilation^n. With 0.5, 1.0 and
    /// 0.5, strike 0 waits 0.5–1.0 s, strike 1 waits 0.25–0.5 s and strike 2 waits 0.125–0.25 s.
    /// </summary>
    [SerializeField] private float m_min_chain_interval = 0.5f;
    [SerializeField] private float m_max_chain_interval = 1.0f;
    [SerializeField] private float m_interval_dilation = 0.5f;
    /// <summary>
    /// Seconds to wait before searching again when no valid target exists. The search never gives
    /// up, so a strike stays pending until a capsule appears or the coroutine is stopped.
    /// </summary>
    [SerializeField] private float m_retarget_cooldown = 5.0f;
    /// <summary>
    /// Evaluated on distance normalised to 0..1. Its output both tilts the push away from vertical
    /// and scales the force down by (1 - weight).
    /// </summary>
    [SerializeField] private AnimationCurve m_force_curve;
    [SerializeField] private float m_knockback_power = 500.0f;
    [SerializeField] private float m_knockback_radius = 0.75f;
    [SerializeField] private GameObject m_fx_prefab_1;
    [SerializeField] private GameObject m_fx_prefab_2;

    /// <summary>
    /// Picks which prefab the next newly created particle system uses, flipping after each
    /// creation.
    /// </summary>
    private bool m_alternate_fx = false;

    /// <summary>
    /// Pool of effect instances that only grows; stopped entries are reused before a new one is
    /// instantiated.
    /// </summary>
    private List<UnityEngine.ParticleSystem> m_lightning_particles = new List<UnityEngine.ParticleSystem>();

    //--------------------------------------------------------------------------
    // Activate
    //--------------------------------------------------------------------------
    public override void activate(PowerActivationType type,
                                  int                 level)
    {
        base.activate(type, level);

        // Start with the guaranteed strikes, then add one for each successful roll below.
        int number_of_strikes = m_base_num_strikes;
        for (int roll_index = 0; roll_index < m_num_chain_rolls; ++roll_index)
        {
            // Use random roll to determine extra strikes
            float success_chance = m_chain_base_chance + (m_chain_chance_per_level * level);
            bool extra_strike = GameHelper.chance_check(success_chance);

            number_of_strikes += extra_strike ? 1 : 0;
        }

        // The coroutine belongs to this component, so StopAllCoroutines in the setup listener
        // discards any strikes not yet made.
        StartCoroutine(lightning_storm_coroutine(number_of_strikes));
    }

    //--------------------------------------------------------------------------
    // LightningStormCoroutine
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    private IEnumerator lightning_storm_coroutine(int num_strikes)
    {
        for (int strike_index = 0; strike_index < num_strikes; ++strike_index)
        {
            // A strike does not advance until a target is found, so strikes are never skipped for
            // lack of targets.
            WorldObject target = null;
            while (target == null)
            {
                // Behavior depends on main being paused
                while (Main.IsWorldPaused)
                {
                    // While the world is paused, the coroutine waits one frame at a time instead
                    // of searching.
                    yield return new WaitForEndOfFrame();
                }

                // Grab all idle world objects
                List<WorldObject> idle_objects = GameHelperPC2.get_idle_world_objects(true);

                // Strip out objects not of the type LootCapsuleResource
                for (int i = idle_objects.Count - 1; i >= 0; --i)
                {
                    // Iterating backwards keeps indices valid as entries are removed.
                    if (!(idle_objects[i].LootReference is LootCapsuleResource))
                    {
                        idle_objects.Remove(idle_objects[i]);
                    }
                }

                // Grab a random item from the list for target
                target = GameHelper.get_random_entry(idle_objects);

                // If no target, wait then retarget
                if (target == null)
                {
                    // The list is searched again from scratch after the cooldown, because the set
                    // of idle objects may have changed.
                    yield return new WaitForSeconds(m_retarget_cooldown);
                }
            }

            // Get the ground directly under the target
            Vector3 strike_position = target.transform.position;
            // The strike is projected onto the y = 0 plane, and both the overlap sphere and the
            // knockback origin use that point.
            strike_position.y = 0.0f;

            // Find all nearby rigid bodies
            List<Collider> nearby_rigid_bodies = new List<Collider>(Physics.OverlapSphere(strike_position, m_knockback_radius));

            // Remove all objects we are going to acquire
            List<WorldObject> ground_objects = ClawManager.Current.GripDetector.Collisions;
            // Objects the claw's grip detector currently touches are dropped from the knockback
            // set, so the strike does not shove them.
            foreach (WorldObject collided_object in ground_objects)
            {
                nearby_rigid_bodies.Remove(collided_object.Collider);
            }

            // Apply knockback to affected objects
            foreach (Collider rigid_body in nearby_rigid_bodies)
            {
                // Colliders without a WorldObject component are ignored. The target itself is
                // knocked back if it lies within the radius.
                WorldObject affected_world_object = rigid_body.GetComponent<WorldObject>();
                if (affected_world_object != null)
                {
                    // Force is applied only once per collider returned by the overlap.
                    apply_knockback_force(strike_position, affected_world_object.rigidbody);
                }
            }

            // Effect: lightning
            activate_lightning_effects(strike_position);

            // Acquire the object
            target.AcquisitionType = AcquisitionType.PowerLightning;

            // Leave the listeners to deal with promoting the target to an acquired object
            MonoBehaviourSingleton<WorldObjectFactory>.Instance.acquire(target);

            // Selects a new interval
            float remaining_interval = UnityEngine.Random.Range(m_min_chain_interval, m_max_chain_interval) * Mathf.Pow(m_interval_dilation, strike_index);

            // Wait for the interval to end
            while (remaining_interval > 0.0f)
            {
                // Behavior depends on main being paused
                while (Main.IsWorldPaused)
                {
                    // The same pause rule applies while counting down the interval.
                    yield return new WaitForEndOfFrame();
                }
                
                // Only unpaused frames reduce the remaining time, so time spent paused does not
                // shorten the wait.
                remaining_interval -= Time.deltaTime;
                // One frame passes after each decrement, so a zero or negative interval ends the
                // loop without waiting.
                yield return new WaitForEndOfFrame();
            }
        }
    }

    //--------------------------------------------------------------------------
    // OnMachineSetupStartListener
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    private void on_machine_setup_start_listener(Machine machine)
    {
        // Cancels the running storm, including any strikes still pending or waiting for a target.
        StopAllCoroutines();

        // Playing systems are stopped but kept in the pool, so later strikes can reuse them.
        foreach (ParticleSystem particles in m_lightning_particles)
        {
            if (particles != null && particles.isPlaying)
            {
                // A stopped system becomes eligible for reuse in activate_lightning_effects.
                particles.Stop();
            }
        }
    }

    //--------------------------------------------------------------------------
    // OnSetup
    //--------------------------------------------------------------------------
    public override void on_setup()
    {
        base.on_setup();

        // The listener runs whenever Main raises machine setup start, resetting the storm between
        // machines.
        Main.on_machine_setup_start_event += on_machine_setup_start_listener;
    }

    //--------------------------------------------------------------------------
    // PowerType
    //--------------------------------------------------------------------------
    public override PowerType PowerType
    {
        get { return PowerType.LightningStorm; }
    }

    //--------------------------------------------------------------------------
    // ActivateLightningEffects
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    private void activate_lightning_effects(Vector3 strike_position)
    {
        // Return first particle system with isStopped: true
        ParticleSystem system = null;
        // Takes the first stopped system in the pool. Null entries, such as destroyed objects, are
        // skipped.
        foreach (ParticleSystem particle_system in m_lightning_particles)
        {
            if (particle_system != null && particle_system.isStopped)
            {
                system = particle_system;
                break;
            }
        }

        // Create a new background fx
        if (system == null)
        {
            // With m_alternate_fx false, the first creation uses prefab 1, the second uses prefab
            // 2, the third uses prefab 1, and so on.
            GameObject fx_prefab = m_alternate_fx ? m_fx_prefab_2 : m_fx_prefab_1;
            m_alternate_fx = !m_alternate_fx;

            // The prefab needs a ParticleSystem on its root object, because GetComponent is called
            // on the instance itself.
            system = (Instantiate(fx_prefab) as GameObject).GetComponent<ParticleSystem>();
            m_lightning_particles.Add(system);
        }

        // Select new position for this strike
        system.transform.position = strike_position;

        // Begin the lightning
        system.Play();
        // Thunder plays once per strike, whether the system was reused or newly created.
        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.Thunder);
    }

    //--------------------------------------------------------------------------
    // ApplyKnockbackForce
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    private void apply_knockback_force(Vector3 impact_origin, Rigidbody rigid_body)
    {
        // Determine directionality to shove the object
        Vector3 object_position   = rigid_body.position;
        // Direction runs outward from the strike point. A body exactly at the strike point gives a
        // zero vector.
        Vector3 object_direction  = Vector3.Normalize(object_position - impact_origin);
        float   distance_value    = Vector3.Distance(object_position, impact_origin);
        // Distance becomes a 0..1 fraction of the radius, e.g. 0.375 / 0.75 = 0.5. It is clamped
        // because the overlap can include colliders whose body position lies beyond the radius.
        distance_value            = Mathf.Clamp01(distance_value / m_knockback_radius);

        float direction_weight = m_force_curve.Evaluate(distance_value);

        Vector3 up_vector = Vector3.up;

        // Vector3.up is rotated toward the outward direction by up to weight * 2π radians. Both
        // vectors are unit length, so only the angle changes. Weight 0 pushes straight up at full
        // power, weight 0.125 tilts the push π/4 toward outward at 0.875 power, and weight 1 gives
        // no force.
        Vector3 force_vector = Vector3.RotateTowards(up_vector, object_direction, (direction_weight * (2.0f * Mathf.PI)), (Mathf.PI / 2.0f)) * m_knockback_power * (1.0f - direction_weight);

        // Add the force to this rigid body
        rigid_body.AddForce(force_vector);
    }
}
