using UnityEngine;

/// <summary>
/// One claw machine of the lobby: its type, names, unlock level, grab cost and the logic prefab built when it is entered.
/// </summary>
public class Machine : MonoBehaviour, IScrollViewData
{
	[SerializeField] private MachineType m_machine_type = MachineType.Invalid;
	[SerializeField] private string m_display_name;
	[SerializeField] private string m_icon_name;
	[SerializeField] private int m_unlock_level = 1;
	[SerializeField] private PlayerResourceChangeData m_grab_attempt_cost = new PlayerResourceChangeData(PlayerResourceType.CurrencyLimited, 1);
	[SerializeField] private ResourceID m_machine_logic_id = new ResourceID();
	[SerializeField] private LootPrizeRarity m_rare_rarity = LootPrizeRarity.Four;
	[SerializeField] private WorldObjectSaveData[] m_default_world_objects = new WorldObjectSaveData[0];

	public MachineType MachineType { get { return m_machine_type; } set { m_machine_type = value; } }
	public string DisplayName { get { return m_display_name; } set { m_display_name = value; } }
	public string IconName { get { return m_icon_name; } set { m_icon_name = value; } }
	public string ObjectName { get { return name; } }
	public int SortWeight { get { return m_unlock_level; } }
	public int UnlockLevel { get { return m_unlock_level; } set { m_unlock_level = value; } }
	public PlayerResourceChangeData GrabAttemptCost { get { return m_grab_attempt_cost; } set { m_grab_attempt_cost = value; } }
	public ResourceID MachineLogicID { get { return m_machine_logic_id; } set { m_machine_logic_id = value; } }

	/// <summary>
	/// A machine is open once the player has reached its unlock level.
	/// </summary>
	public bool Unlocked
	{
		get
		{
			if (m_machine_type == MachineType.Invalid)
			{
				return false;
			}
			Player player = MonoBehaviourSingleton<Player>.Instance;
			int level = (player != null) ? player.Level : 1;
			return level >= m_unlock_level;
		}
	}

	public static string get_save_key_base(MachineType type)
	{
		return "Machine[" + type.ToString() + "]::";
	}

	public WorldObjectSaveData[] DefaultWorldObjects { get { return m_default_world_objects; } set { m_default_world_objects = value; } }

	/// <summary>
	/// Before a machine's first visit, saves its starting world objects so that the factory loads them.
	/// </summary>
	public void check_default_save_data()
	{
		if (!SaveSystem.has_key(get_save_key_base(m_machine_type) + "SpawnedWorldObjectCount"))
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.save_spawned_objects(m_machine_type, m_default_world_objects ?? new WorldObjectSaveData[0]);
		}
	}

	/// <summary>
	/// Builds this machine's logic from its prefab.
	/// </summary>
	public MachineLogic get_machine_logic()
	{
		GameObject prefab = ResourceManager.load_prefab(m_machine_logic_id);
		GameObject instance = (prefab != null) ? (GameObject)Object.Instantiate(prefab) : new GameObject(m_machine_type.ToString() + "MachineLogic");
		MachineLogic logic = instance.GetComponent<MachineLogic>();
		if (logic == null)
		{
			logic = instance.AddComponent<MachineLogicExcitement>();
		}
		logic.MachineReference = this;
		return logic;
	}

	/// <summary>
	/// Rare loot is a prize of this machine's rare rarity or higher.
	/// </summary>
	public bool is_rare(LootBase loot)
	{
		LootPrize prize = loot as LootPrize;
		return prize != null && (int)prize.Rarity >= (int)m_rare_rarity;
	}
}
