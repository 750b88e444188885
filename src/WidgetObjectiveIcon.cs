/*
 * Shows the icon for one objective: populate hides every child, then switches on the display for
 * the objective's type and, for some types, repaints its sprites. The change_sprite overloads turn
 * loot, a loot tag, a prize line or a machine into a sprite name and atlas. Items from the current
 * machine use their own icon, and items from other machines fall back to the machine icon. The
 * string overload pushes the result into every WidgetIcon2D under the chosen display.
 */
using System.Linq;
using UnityEngine;

public class WidgetObjectiveIcon : MonoBehaviour
{
	[SerializeField] private GameObject m_resource; //Resource
	[SerializeField] private GameObject m_loot; //Loot
	[SerializeField] private GameObject m_any_prize; //Any Prize
	[SerializeField] private GameObject m_any_loot; //Any Loot
	[SerializeField] private GameObject m_any_loot_from_prize_line; //Any Loot From Prize Line
	[SerializeField] private GameObject m_any_capsule; //Any Capsule
	[SerializeField] private GameObject m_any_capsule_resource; //Any Capsule Resource
	[SerializeField] private GameObject m_any_capsule_boost; //Any Capsule Boost
	[SerializeField] private GameObject m_any_loot_with_any_boost; //Any Loot with Any Boost
	[SerializeField] private GameObject m_any_prize_line_bonus_level; //Any PLBL
	[SerializeField] private GameObject m_boost_limit; //Boost Limit
	[SerializeField] private GameObject m_player_level; //Player Level
	[SerializeField] private GameObject m_machine_unlock; //Machine Unlock
	[SerializeField] private GameObject m_machine_complete; //Machine Complete
	[SerializeField] private GameObject m_prize_line_bonus_level; //PLBL
	[SerializeField] private GameObject m_prize_wheel_spin; //PWS
	[SerializeField] private GameObject m_sell_any_prize; //Sell Any Prize

	[SerializeField] private GameObject					m_claw;


	/*=========================================================================================
		PUBLIC
	=========================================================================================*/
	public void												populate							(ObjectiveBase objective)
	{
		// Every child is hidden first; an objective type that matches no branch leaves the icon
		// empty.
		foreach(Transform child in transform)
			NGUITools.SetActive(child, false);

		if(objective is ObjectiveResource)
		{
			NGUITools.SetActive(m_resource, true);

			// The child whose name equals ResourceType.ToString() stays visible; all other
			// resource children are hidden.
			foreach(Transform child in m_resource.transform)
				NGUITools.SetActive(child, child.name == (objective as ObjectiveResource).ResourceType.ToString());
		}
		else if(objective is ObjectiveLoot)
		{
			NGUITools.SetActive(m_loot, true);
			change_sprite(m_loot, GameHelperPC2.get_loot((objective as ObjectiveLoot).LootID));
		}
		else if(objective is ObjectiveAnyPrize)
			NGUITools.SetActive(m_any_prize, true);
		else if(objective is ObjectiveAnyLoot)
			NGUITools.SetActive(m_any_loot, true);
		else if(objective is ObjectiveLootTag)
		{
			// Tag objectives reuse the prize line display, with the sprite resolved from the tag.
			NGUITools.SetActive(m_any_loot_from_prize_line, true);
			change_sprite(m_any_loot_from_prize_line, (objective as ObjectiveLootTag).LootTag);
		}
		else if(objective is ObjectiveAnyCapsule)
			NGUITools.SetActive(m_any_capsule, true);
		else if(objective is ObjectiveAnyCapsuleResource)
			NGUITools.SetActive(m_any_capsule_resource, true);
		else if(objective is ObjectiveAnyCapsuleBoost)
			NGUITools.SetActive(m_any_capsule_boost, true);
		else if(objective is ObjectiveAnyLootFromPrizeLine)
		{
			NGUITools.SetActive(m_any_loot_from_prize_line, true);
			change_sprite(m_any_loot_from_prize_line, MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line((objective as ObjectiveAnyLootFromPrizeLine).MachineType, (objective as ObjectiveAnyLootFromPrizeLine).PrizeLineType));
		}
		else if(objective is ObjectiveAnyLootWithAnyBoost)
			NGUITools.SetActive(m_any_loot_with_any_boost, true);
		else if(objective is ObjectiveBoostLimit)
			NGUITools.SetActive(m_boost_limit, true);
		else if(objective is ObjectivePlayerLevel)
			NGUITools.SetActive(m_player_level, true);
		else if(objective is ObjectiveMachineUnlock)
		{
			NGUITools.SetActive(m_machine_unlock, true);
			change_sprite(m_machine_unlock, (objective as ObjectiveMachineUnlock).MachineType);
		}
		else if(objective is ObjectiveMachineComplete)
		{
			NGUITools.SetActive(m_machine_complete, true);
			change_sprite(m_machine_complete, (objective as ObjectiveMachineComplete).MachineType);
		}
		else if(objective is ObjectivePrizeLineBonusLevel)
		{
			NGUITools.SetActive(m_prize_line_bonus_level, true);				
			change_sprite(m_prize_line_bonus_level, MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line((objective as ObjectivePrizeLineBonusLevel).MachineType, (objective as ObjectivePrizeLineBonusLevel).PrizeLineType));
		}
		else if(objective is ObjectiveAnyPrizeLineBonusLevel)
			NGUITools.SetActive(m_any_prize_line_bonus_level, true);
		else if(objective is ObjectivePrizeWheelSpin)
			NGUITools.SetActive(m_prize_wheel_spin, true);
		else if(objective is ObjectiveSellAnyPrize)
			NGUITools.SetActive(m_sell_any_prize, true);
		else if(objective is ObjectiveAnyClaw || objective is ObjectiveClawProc)
			NGUITools.SetActive(m_claw, true);
	}

	/*=========================================================================================
		PRIVATE
	=========================================================================================*/
	private void											change_sprite						(GameObject parent, LootBase loot)
	{
		if(parent != null && loot != null)
		{
			// Loot from the current machine shows its own icon from that machine's atlas; other
			// loot shows its machine's icon.
			if(loot.MachineType == MachineManager.CurrentMachineType)
				change_sprite(parent, loot.IconName, MonoBehaviourSingleton<UIManager>.Instance.get_atlas(loot.MachineType));
			else
				change_sprite(parent, loot.MachineType);
		}
	}
	private void											change_sprite						(GameObject parent, LootTag tag)
	{
		if(parent != null && tag != LootTag.None)
		{
			// With no tag, no tagged prizes or an empty list, the sprite is left unchanged.
			var prizes = MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes_tagged(tag);

			if(prizes != null && prizes.Count > 0)
			{
				// The first tagged prize on the current machine is preferred, and its current
				// prize line icon is used.
				var prize = prizes.FirstOrDefault(x => x.MachineType == MachineManager.CurrentMachineType);

				if(prize != null)
				{
					var prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_current_prize_line(prize.PrizeLineType);
					change_sprite(parent, prize_line.IconName, MonoBehaviourSingleton<UIManager>.Instance.get_atlas(prize_line.MachineType));
				}
				else
				{
					// Otherwise the tagged prize's machine with the highest UnlockLevel among
					// unlocked machines is picked. Example: unlocked machines at levels 5 and 12
					// give 12. The strict comparison keeps the first one on a tie.
					var machine_types = prizes.Select(x => x.MachineType);
					Machine most_advanced_unlocked_machine = null;

					foreach(var machine_type in machine_types)
					{
						var machine = MonoBehaviourSingleton<MachineManager>.Instance.get_machine(machine_type);

						if(machine.Unlocked)
						{
							if(most_advanced_unlocked_machine == null || most_advanced_unlocked_machine.UnlockLevel < machine.UnlockLevel)
								most_advanced_unlocked_machine = machine;
						}
					}

					// If none of those machines is unlocked, the sprite stays as it was.
					if(most_advanced_unlocked_machine != null)
						change_sprite(parent, most_advanced_unlocked_machine.MachineType);
				}
			}
		}
	}
	private void											change_sprite						(GameObject parent, MachineType machine_type)
	{
		if(parent != null)
		{
			var machine = MonoBehaviourSingleton<MachineManager>.Instance.get_machine(machine_type);

			// Every existing machine gets the same fixed sprite name from the 16-bit atlas;
			// machine_type only has to resolve through get_machine.
			if(machine != null)	
				change_sprite(parent, "MachineArcade", MonoBehaviourSingleton<UIManager>.Instance.Atlas16Bit);
		}
	}
	private void											change_sprite						(GameObject parent, PrizeLine prize_line)
	{
		if(parent != null && prize_line != null)
		{
			// Same rule as for loot: the prize line's own icon on the current machine, otherwise
			// its machine's icon.
			if(prize_line.MachineType == MachineManager.CurrentMachineType)
				change_sprite(parent, prize_line.IconName, MonoBehaviourSingleton<UIManager>.Instance.get_atlas(prize_line.MachineType));
			else
				change_sprite(parent, prize_line.MachineType);
		}
	}
	private void											change_sprite						(GameObject parent, string icon_name, UIAtlas atlas)
	{
		// Passing true includes inactive children, so hidden icons are updated too.
		foreach(var icon in parent.GetComponentsInChildren<WidgetIcon2D>(true))
			icon.change_sprite(icon_name, atlas);
	}
}
