/*
 * Sets off a chain of explosions that push nearby world objects, skipping those in the claw's grip
 * detector, with forces bent toward the acquisition bin. activate rolls the explosion count and
 * starts explosion_chain_coroutine. The first blast happens at the grip assist position and later
 * ones at random spawn positions, all at height 0, with shrinking random gaps between them.
 * Effects reuse stopped particle systems, and a machine setup start stops the chain and any
 * playing effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerExplosion : PowerBase
{
	[SerializeField] private int m_base_num_explosions = 1;
	[SerializeField] private int m_num_chain_rolls;
	[SerializeField] private float m_chain_base_chance;
	[SerializeField] private float m_chain_chance_per_level;
	[SerializeField] private float m_min_chain_interval = 0.5f;
	[SerializeField] private float m_max_chain_interval = 1f;
	[SerializeField] private float m_interval_dilation = 0.5f;
	[SerializeField] private float m_vertical_helper_force = 1000f;
	[SerializeField] private float m_horizontal_helper_force = 1000f;
	[SerializeField] private float m_vertical_helper_falloff = 0.7f;
	[SerializeField] private float m_horizontal_helper_falloff = 0.8f;
	[SerializeField] private float m_explosion_power = 3000f;
	[SerializeField] private float m_initial_explosion_boost = 1.5f;
	[SerializeField] private float m_radius = 1f;
	[SerializeField] private AnimationCurve m_force_curve;
	[SerializeField] private GameObject m_fx_prefab;

	private List<ParticleSystem> m_explosion_particles = new List<ParticleSystem>();

	private void activate_explosion_effects(Vector3 explosion_position)
	{
		ParticleSystem particleSystem = null;
		using (List<ParticleSystem>.Enumerator enumerator = m_explosion_particles.GetEnumerator())
		{
			ParticleSystem current;
			while (enumerator.MoveNext())
			{
				current = enumerator.Current;
				// The first stopped system found is reused; otherwise a new one is instantiated
				// and added to the pool.
				if (current != null && current.isStopped)
				{
					particleSystem = current;
					break;
				}
			}
		}
		if (particleSystem == null)
		{
			particleSystem = (Object.Instantiate(m_fx_prefab) as GameObject).GetComponent<ParticleSystem>();
			m_explosion_particles.Add(particleSystem);
		}
		particleSystem.transform.position = explosion_position;
		particleSystem.Play();
		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.Explosion, 0f);
	}

	private void apply_explosion_forces(Vector3 explosion_origin, Rigidbody rigid_body, bool boost_forces)
	{
		Vector3 position = rigid_body.position;
		Vector3 direction = Vector3.Normalize(position - explosion_origin);
		// This is 0 at the blast centre and 1 at or beyond m_radius; the curve turns it into how
		// far the push tilts from straight up.
		float distance_factor = Mathf.Clamp01(Vector3.Distance(position, explosion_origin) / m_radius);
		Vector2 acquisitionBinCenterXZ = MachineManager.CurrentLogic.AcquisitionBinCenterXZ;
		Vector3 to_bin = new Vector3(acquisitionBinCenterXZ.x, 0f, MachineManager.CurrentLogic.AcquisitionBinCenterXZ.y) - position;
		float magnitude = to_bin.magnitude;
		to_bin.Normalize();
		float curve_value = m_force_curve.Evaluate(distance_factor);
		// Turns up toward the outward direction by curve_value times a full turn, stopping once it
		// reaches that direction. A value of 0 pushes straight up, and 0.25 lies fully along a
		// level outward direction.
		Vector3 explosion_direction = Vector3.RotateTowards(Vector3.up, direction, curve_value * 2f * 3.141593f, 1.570796f);
		// Both helpers grow with the distance to the bin centre raised to their falloff, so
		// objects farther from the bin get more lift and more pull toward it.
		Vector3 vertical_helper = Vector3.up * Mathf.Pow(magnitude, m_vertical_helper_falloff) * m_vertical_helper_force;
		Vector3 horizontal_helper = to_bin * Mathf.Pow(magnitude, m_horizontal_helper_falloff) * m_horizontal_helper_force;
		// Scales the pull by how well the blast lines up with the bin horizontally: aligned keeps
		// about all of it, perpendicular about half, opposed almost none.
		horizontal_helper *= (Vector2.Dot(new Vector2(explosion_direction.x, explosion_direction.z), new Vector2(to_bin.x, to_bin.z)) + 1f) * 0.5f;
		Vector3 force = explosion_direction * m_explosion_power * (1f - curve_value);
		force += vertical_helper + horizontal_helper;
		if (boost_forces)
		{
			force *= m_initial_explosion_boost;
		}
		rigid_body.AddForce(force, ForceMode.Force);
	}

	private IEnumerator explosion_chain_coroutine(int num_explosions)
	{
		Vector3 explosion_position = ClawManager.Current.GripAssistPosition;
		explosion_position.y = 0f;
		for (int i = 0; i < num_explosions; i++)
		{
			activate_explosion_effects(explosion_position);
			List<Collider> collider_collections = new List<Collider>(Physics.OverlapSphere(explosion_position, m_radius));
			// Objects held by the grip detector are dropped from the list, so they get no force.
			List<WorldObject> collisions = ClawManager.Current.GripDetector.Collisions;
			foreach (WorldObject item in collisions)
			{
				collider_collections.Remove(item.Collider);
			}
			foreach (Collider collider in collider_collections)
			{
				WorldObject component = collider.GetComponent<WorldObject>();
				if (component != null)
				{
					component.AcquisitionType = AcquisitionType.PowerExplosion;
					apply_explosion_forces(explosion_position, component.rigidbody, i == 0);
				}
			}
			explosion_position = MachineManager.CurrentLogic.SpawnArea.get_random_spawn_position();
			explosion_position.y = 0f;
			float interval;
			// Each gap is a random value in [min, max] times dilation^i; with 0.5 to 1 s and
			// dilation 0.5 that gives 0.5 to 1 s, then 0.25 to 0.5 s. Paused frames are not
			// counted, and a gap also follows the last blast.
			for (interval = UnityEngine.Random.Range(m_min_chain_interval, m_max_chain_interval) * Mathf.Pow(m_interval_dilation, i); interval > 0f; interval -= Time.deltaTime)
			{
				while (Main.IsWorldPaused)
				{
					yield return new WaitForEndOfFrame();
				}
				yield return new WaitForEndOfFrame();
			}
		}
	}

	private void on_machine_setup_start_listener(Machine machine)
	{
		// Stopping the playing effects also frees them, since the pool picks stopped systems.
		StopAllCoroutines();
		using (List<ParticleSystem>.Enumerator enumerator = m_explosion_particles.GetEnumerator())
		{
			ParticleSystem current;
			while (enumerator.MoveNext())
			{
				current = enumerator.Current;
				if (current != null && current.isPlaying)
				{
					current.Stop();
				}
			}
		}
	}

	public override void activate(PowerActivationType type, int level)
	{
		base.activate(type, level);
		int num_explosions = m_base_num_explosions;
		for (int i = 0; i < m_num_chain_rolls; i++)
		{
			// Same scheme as the random acquisition power: the count runs from
			// m_base_num_explosions to that plus m_num_chain_rolls.
			if (GameHelper.chance_check(m_chain_base_chance + m_chain_chance_per_level * (float)level))
			{
				num_explosions++;
			}
		}
		StartCoroutine(explosion_chain_coroutine(num_explosions));
	}

	public override void on_setup()
	{
		base.on_setup();
		Main.on_machine_setup_start_event += new System.Action<Machine>(on_machine_setup_start_listener);
	}

	public override PowerType PowerType
	{
		get
		{
			return PowerType.ExplosiveGrabs;
		}
	}
}
