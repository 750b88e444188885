/*
 * The equip scene's logic: buys and equips character gear from its cells, and keeps the item
 * frame last tapped as the slot the next item goes to.
 */
using UnityEngine;

public class EquipManagerLogic : MonoBehaviour
{
	public EquipCharacterCell[] characterCells;
	public TopBarLogic topBarLogic;

	private GameObject m_force_slot;
	private string m_force_slot_name;

	void Start()
	{
		updateData();
	}

	public void OnBuyCharacter(WeaponConfiguration.ShopItem item)
	{
		if (GameZomSetting.GetInstance().buyCharacter(item))
		{
			GameZomSetting.GetInstance().tryEquipCharacter(item);
		}
		updateData();
	}

	public void OnEquipCharacter(WeaponConfiguration.ShopItem item)
	{
		GameZomSetting.GetInstance().equipCharacter(item);
		updateData();
	}

	public void SetForceSlot(GameObject slot, string slot_name)
	{
		m_force_slot = slot;
		m_force_slot_name = slot_name;
	}

	public void updateData()
	{
		if (characterCells != null)
		{
			foreach (EquipCharacterCell cell in characterCells)
			{
				cell.updateData();
			}
		}
		if (topBarLogic != null)
		{
			topBarLogic.updateUserInfo();
		}
	}
}
