/*
 * Singleton holding all Machine components under this object, sorted by unlock level, plus the
 * single live MachineLogic. Awake assigns unlock levels from AB variables and then sorts, and the
 * next, previous and max-unlocked lookups depend on that ascending order. set_current_machine
 * destroys the old logic, takes the new one from the machine, parents it here and raises the set
 * and changed events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MachineManager : MonoBehaviourSingleton<MachineManager>
{
	public static event Action<MachineType, MachineType> on_machine_changed_event;
	public static event Action<MachineType> on_machine_set_event;

	private MachineLogic m_current_machine = null;
	private List<Machine> m_machines = null;
	private Transform m_transform = null;

	public static MachineLogic CurrentLogic
	{
		get
		{
			return MonoBehaviourSingleton<MachineManager>.Instance.m_current_machine;
		}
		private set
		{
			MonoBehaviourSingleton<MachineManager>.Instance.m_current_machine = value;
		}
	}

	public static Machine CurrentMachine
	{
		get
		{
			if (CurrentLogic == null)
			{
				return null;
			}
			return CurrentLogic.MachineReference;
		}
	}

	/// <summary>
	/// Returns Invalid when no logic is loaded.
	/// </summary>
	public static MachineType CurrentMachineType
	{
		get
		{
			if (CurrentMachine == null)
			{
				return MachineType.Invalid;
			}
			return CurrentMachine.MachineType;
		}
	}
	public List<Machine> Machines
	{
		get
		{
			return m_machines;
		}
		private set
		{
			m_machines = value;
		}
	}
	/// <summary>
	/// Builds a filtered list on each call and returns its count.
	/// </summary>
	public int NumMachinesUnlocked
	{
		get
		{
			return m_machines.FindAll(delegate(Machine x)
			{
				return x.Unlocked;
			}).Count;
		}
	}

	private void Awake()
	{
		MonoBehaviourSingleton<MachineManager>.Instance = this;
		m_transform = transform;
		// Machines not matched in the switch keep whatever UnlockLevel they already had.
		Machines = new List<Machine>(GetComponentsInChildren<Machine>());
		foreach (Machine machine in Machines)
		{
			switch(machine.MachineType)
			{
			case MachineType.Boardwalk:
				machine.UnlockLevel = ABVariables.MACHINE_BOARDWALK_UNLOCK_LEVEL.Value;
				break;
			case MachineType.DeepSea:
				machine.UnlockLevel = ABVariables.MACHINE_DEEP_SEA_UNLOCK_LEVEL.Value;
				break;
			case MachineType.LostRuins:
				machine.UnlockLevel = ABVariables.MACHINE_LOST_RUINS_UNLOCK_LEVEL.Value;
				break;
			case MachineType.FantasyLand:
				machine.UnlockLevel = ABVariables.MACHINE_FANTASY_LAND_UNLOCK_LEVEL.Value;
				break;
			case MachineType.StarryNile:
				machine.UnlockLevel = ABVariables.MACHINE_STARRY_NILE_UNLOCK_LEVEL.Value;
				break;
			default:
				// Ignore the rest
				break;
			}
		}

		// The sorting has to be after the unlock levels are set
		Machines.Sort
		(
			delegate(Machine x, Machine y)
			{
				// List.Sort is not stable, so machines with equal unlock levels can end up in any
				// order.
				return x.UnlockLevel.CompareTo(y.UnlockLevel);
			}
		);
	}

	public Machine get_machine(MachineType type)
	{
		if (type != MachineType.Invalid)
		{
			foreach (Machine machine in Machines)
			{
				if (machine.MachineType == type)
				{
					return machine;
				}
			}
		}
		return null;
	}

	// Returns null if no machines are unlocked
	public Machine get_max_unlocked_machine()
	{
		// Walks from the highest unlock level down and returns the first unlocked, non-Invalid
		// machine.
		for (int i = Machines.Count - 1; i >= 0; i--)
		{
			if (Machines[i].MachineType != MachineType.Invalid && Machines[i].Unlocked)
			{
				return Machines[i];
			}
		}

		return null;
	}

	// Returns null if no machines are unlocked
	public Machine get_max_unlocked_machine(int level)
	{
		Machine max_machine = null;
		foreach (Machine machine in Machines)
		{
			// The walk is ascending, so it can stop at the first machine above the level. For
			// example, with unlock levels 1, 5 and 10 and level 7, it returns the machine at 5.
			if (machine.UnlockLevel > level || machine.MachineType == MachineType.Invalid)
			{
				return max_machine;
			}

			max_machine = machine;
		}

		return max_machine;
	}

	public Machine get_next_machine(MachineType type)
	{
		Machine machine = get_machine(type);

		if (machine != null)
		{
			int index = Machines.IndexOf(machine);

			// Index should always be valid;  This is to satisfy FindBugs.
			if (index >= 0 &&
				index < Machines.Count - 1 &&
				Machines[index + 1].MachineType != MachineType.Invalid)
			{
				return Machines[index + 1];
			}
		}
		return null;
	}

	public Machine get_previous_machine(Machine machine)
	{
		if (machine == null)
		{
			return null;
		}

		int index = Machines.IndexOf(machine);
		// Having an index <= 0 means we either have no machine or we're at the first index of the list,
		//  and thus no previous machine
		if (index <= 0)
		{
			return null;
		}

		return Machines[index - 1];
	}

	public Machine get_previous_machine(MachineType machine_type)
	{
		return get_previous_machine(get_machine(machine_type));
	}

	public bool is_machine_unlock_imminent()
	{
		foreach (Machine machine in Machines)
		{
			// True when a locked machine unlocks at the next player level; for example, player
			// level 4 and an unlock level of 5.
			if (!machine.Unlocked && (machine.UnlockLevel - 1) == MonoBehaviourSingleton<Player>.Instance.Level)
			{
				return true;
			}
		}

		return false;
	}

	public void set_current_machine(MachineType machine_type)
	{
		Machine machine = get_machine(machine_type);
		// Locked or unknown types are ignored and no events fire.
		if (machine != null && machine.Unlocked)
		{
			machine.check_default_save_data();

			MachineType previous_machine_type = CurrentMachineType;
			// Re-selecting the current type skips rebuilding the logic but still raises
			// on_machine_set_event.
			if (machine_type != CurrentMachineType)
			{
				// Delete the current machine logic (there is only one at a time)
				if (CurrentLogic != null)
				{
					GameObject.Destroy(CurrentLogic.gameObject);
				}

				CurrentLogic = machine.get_machine_logic();
				CurrentLogic.transform.parent = m_transform;

				ResourceManager.unload_unused_assets_next_frame(); // Unload all resources that this level isn't using
			}

			if (on_machine_set_event != null)
			{
				on_machine_set_event(machine_type);
			}

			// The changed event fires only when the type differs from the one before this call.
			if (previous_machine_type != CurrentMachineType && on_machine_changed_event != null)
			{
				on_machine_changed_event(previous_machine_type, CurrentMachineType);
			}
		}
	}
}
