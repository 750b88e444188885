/*
 * Holds the state shared by every objective generator: serialized skip cost, id, utility and
 * cooldown, plus the game conditions handed in by init. init must run before IsGeneratorActive,
 * which reads the conditions array and then requires the persisted cooldown counter to be zero.
 * The cooldown counter and last completion date live in SaveSystem under keys built from UniqueID,
 * so generators with the same id share these values. Subclasses supply ObjectiveType and generate,
 * and usually narrow IsGeneratorActive before deferring to it.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ObjectiveGeneratorBase : IUtilityObject {
	[SerializeField]
	protected PlayerResourceChangeData m_base_skip_cost;
	[SerializeField]
	protected string m_unique_id;
	[SerializeField]
	private float m_utility;
	[SerializeField]
	private int m_cooldown = 1;
	private GameConditionBase[] m_game_conditions;

	public abstract System.Type ObjectiveType {
		get;
	}

	float IUtilityObject.Utility {
		get {
			return this.m_utility;
		}
	}

	private string get_cooldown_counter_save_key() {
		return "ObjectiveGenerator[" + this.UniqueID + "]::CooldownCounter";
	}

	private string get_last_complete_date_save_key() {
		return "ObjectiveGenerator[" + this.UniqueID + "]::LastComplete";
	}

	public void init(GameConditionBase[] game_conditions) {
		this.m_game_conditions = game_conditions;
		// Each call adds another subscription to the static mission-complete event.
		Mission.on_mission_complete_event += new Action<Mission, bool>(this.on_mission_complete_listener);
	}

	/// <summary>
	/// Missions are matched by UniqueGeneratorID; force_skipped is ignored, so skipped missions
	/// also stamp the date.
	/// </summary>
	private void on_mission_complete_listener(Mission mission, bool force_skipped) {
		if (mission.UniqueGeneratorID == this.UniqueID) {
			this.LastCompleteDate = NetworkTime.ProjectedDate;
		}
	}

	public int Cooldown {
		get {
			return this.m_cooldown;
		}
	}

	public int CooldownCounter {
		get {
			return SaveSystem.get_int(this.get_cooldown_counter_save_key(), 0);
		}
		
		set {
			// Negative values are stored as 0, e.g. setting -1 leaves the generator off cooldown.
			SaveSystem.set_int(this.get_cooldown_counter_save_key(), Mathf.Max(value, 0));
		}
	}

	public virtual bool IsGeneratorActive {
		get {
			for (int i = 0; i < this.m_game_conditions.Length; i++) {
				if (!this.m_game_conditions[i].evaluate()) {
					return false;
				}
			}
			// Every condition must pass; with an empty array only the cooldown counter decides.
			return this.CooldownCounter == 0;
		}
	}

	public System.DateTime LastCompleteDate {
		get {
			// Returns default(DateTime) when nothing has been saved yet.
			return SaveSystem.get_date(this.get_last_complete_date_save_key(), default(DateTime));
		}
		
		set {
			SaveSystem.set_date(this.get_last_complete_date_save_key(), value);
		}
	}

	public string UniqueID {
		get {
			return this.m_unique_id;
		}
	}

	public abstract ObjectiveBase generate();
}
