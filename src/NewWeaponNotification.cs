/*
 * The lobby notice of a weapon newly unlocked by level: shows its name, and on close marks it as
 * seen; "view" opens the weapon screen on it.
 */
using UnityEngine;

public class NewWeaponNotification : MonoBehaviour
{
	// Set by the opener.
	[System.NonSerialized] public GameEntry gameEntry;
	public UILabel weaponNameLabel;

	private UserWeapon m_weapon;

	public void setWeaponInfo(UserWeapon weapon)
	{
		m_weapon = weapon;
		if (weaponNameLabel != null)
		{
			weaponNameLabel.text = weapon.name;
		}
	}

	public void OnClose()
	{
		if (m_weapon != null)
		{
			GameZomSetting.GetInstance().setNotNewWeapon(m_weapon);
		}
		gameObject.SetActive(false);
	}

	public void OnView()
	{
		LevelController.GetInstance().transmitObject = m_weapon;
		OnClose();
		gameEntry.OnWeaponManager();
	}
}
