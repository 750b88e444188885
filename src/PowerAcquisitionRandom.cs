/*
 * Lifts a rolled number of randomly picked idle world objects and acquires them. activate fires
 * the base event, records the picks in m_targets and starts one acquire_coroutine per target,
 * staggered and with alternating putdown sounds. Each coroutine raises its object by
 * m_ascention_delta, then removes it from m_targets and hands it to WorldObjectFactory.acquire.
 * Start and end effects come from two pools of inactive particle systems. A machine setup start
 * stops all coroutines and clears the targets and effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerAcquisitionRandom : PowerBase
{
	private const float PARTICLE_SYSTEM_DEACTIVATE_DELAY = 3f;
	
	[SerializeField] private float m_delay_between_acquisition;
	[SerializeField] private int m_num_acquired_base_amount;
	[SerializeField] private int m_num_acquired_rolls;
	[SerializeField] private float m_num_acquired_roll_base_chance;
	[SerializeField] private float m_num_acquired_roll_chance_per_level;
	[SerializeField] private float m_ascention_duration;
	[SerializeField] private Vector3 m_ascention_delta = MathHelper.VECTOR3_ZERO;
	[SerializeField] private GameObject m_acquire_start_fx_prefab;
	[SerializeField] private GameObject m_acquire_end_fx_prefab;

	private bool m_use_primary_sound = true;
	/// <summary>
	/// Objects still being lifted, exposed through Targets; each entry is removed once it is
	/// acquired or found destroyed.
	/// </summary>
	private List<WorldObject> m_targets = new List<WorldObject>();
	private List<ParticleSystem> m_particle_systems_start = new List<ParticleSystem>();
	private List<ParticleSystem> m_particle_systems_end = new List<ParticleSystem>();

	private IEnumerator acquire_coroutine(WorldObject world_object, float delay, SoundType sound)
	{
		if (world_object != null && m_ascention_duration != 0f)
		{
			yield return new WaitForSeconds(delay);
			// Paused time is spent here, so the lift begins only after the world resumes.
			while (Main.IsWorldPaused)
			{
				yield return new WaitForEndOfFrame();
			}
			// The object may have been destroyed during the wait; Unity's overloaded null check
			// catches that.
			if (world_object == null)
			{
				m_targets.Remove(world_object);
				yield break;
			}
			Transform world_object_transform = world_object.transform;
			Vector3 start_position = world_object_transform.localPosition;
			Vector3 end_position = start_position + m_ascention_delta;
			ParticleSystem end_fx = null;
			// An inactive system counts as free; each is deactivated
			// PARTICLE_SYSTEM_DEACTIVATE_DELAY seconds after use, which returns it to the pool.
			ParticleSystem start_fx = m_particle_systems_start.Find((ParticleSystem x) => !x.gameObject.activeSelf);
			if (start_fx == null)
			{
				start_fx = (Object.Instantiate(m_acquire_start_fx_prefab) as GameObject).GetComponent<ParticleSystem>();
				m_particle_systems_start.Add(start_fx);
			}
			start_fx.gameObject.SetActive(true);
			start_fx.transform.position = start_position;
			// Made kinematic so physics does not act against the position lerp; this is undone
			// just before acquisition.
			world_object.rigidbody.isKinematic = true;
			yield return StartCoroutine(GameHelper.lerp_position_coroutine(world_object_transform, start_position, end_position, m_ascention_duration));
			// Checked again because the object can be destroyed during the lift; the start effect
			// is deactivated below either way.
			if (world_object != null)
			{
				start_fx.Stop(true);
				end_fx = m_particle_systems_end.Find((ParticleSystem x) => !x.gameObject.activeSelf);
				if (end_fx == null)
				{
					end_fx = (Object.Instantiate(m_acquire_end_fx_prefab) as GameObject).GetComponent<ParticleSystem>();
					m_particle_systems_end.Add(end_fx);
				}
				end_fx.gameObject.SetActive(true);
				end_fx.transform.position = world_object.transform.position;
				world_object.rigidbody.isKinematic = false;
				m_targets.Remove(world_object);
				world_object.AcquisitionType = AcquisitionType.PowerRandomAcquisition;
				MonoBehaviourSingleton<WorldObjectFactory>.Instance.acquire(world_object);
				MonoBehaviourSingleton<SoundManager>.Instance.play_sound(sound, 0f);
			}
			yield return new WaitForSeconds(PARTICLE_SYSTEM_DEACTIVATE_DELAY);
			start_fx.gameObject.SetActive(false);
			if (end_fx != null)
			{
				end_fx.gameObject.SetActive(false);
			}
		}
		yield return null;
	}

	private List<WorldObject> get_new_targets(int num)
	{
		List<WorldObject> candidates = GameHelperPC2.get_idle_world_objects(true);
		List<WorldObject> targets = new List<WorldObject>();
		for (int i = 0; i < num; i++)
		{
			// Removing each pick prevents duplicates, and the loop stops early when candidates run
			// out: 2 idle objects with num 3 give 2 targets.
			WorldObject random_entry = GameHelper.get_random_entry(candidates);
			targets.Add(random_entry);
			candidates.Remove(random_entry);
			if (candidates.Count == 0)
			{
				break;
			}
		}
		return targets;
	}

	private int get_num_targets(int level)
	{
		// The count ranges from m_num_acquired_base_amount up to that plus m_num_acquired_rolls,
		// and every roll uses base chance plus per-level chance times level.
		int count = m_num_acquired_base_amount;
		for (int i = 0; i < m_num_acquired_rolls; i++)
		{
			if (GameHelper.chance_check(m_num_acquired_roll_base_chance + m_num_acquired_roll_chance_per_level * (float)level))
			{
				count++;
			}
		}
		return count;
	}

	private void on_machine_setup_start_listener(Machine machine)
	{
		StopAllCoroutines();
		m_targets.Clear();
		m_particle_systems_start.ForEach(delegate(ParticleSystem x)
		{
			x.gameObject.SetActive(false);
		});
		m_particle_systems_end.ForEach(delegate(ParticleSystem x)
		{
			x.gameObject.SetActive(false);
		});
	}

	public override void activate(PowerActivationType type, int level)
	{
		base.activate(type, level);
		int num_targets = get_num_targets(level);
		List<WorldObject> new_targets = get_new_targets(num_targets);
		if (new_targets.Count == 0)
		{
			return;
		}
		m_targets.AddRange(new_targets);
		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.LightCircle);
		m_use_primary_sound = true;
		for (int i = 0; i < new_targets.Count; i++)
		{
			// With spacing 0.2 the delays are 0, 0.2 and 0.4 s; sounds go primary, secondary,
			// primary, because the flag is reset to true above.
			StartCoroutine(acquire_coroutine(new_targets[i], (float)i * m_delay_between_acquisition, (!m_use_primary_sound) ? SoundType.LightCirclePutdownSecondary : SoundType.LightCirclePutdownPrimary));
			m_use_primary_sound = !m_use_primary_sound;
		}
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
			return PowerType.AcquisitionRandom;
		}
	}

	public List<WorldObject> Targets
	{
		get
		{
			return m_targets;
		}
	}
}
