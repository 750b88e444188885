/*
 * The lobby's commended-weapon offer: shows the weapon that SetWeaponId chose. Buying goes the way
 * of the lobby's other payments: the payment hint panel is shown.
 */
using UnityEngine;

public class CommendWeaponDialogCtrl : MonoBehaviour
{
	private static int s_weapon_id;

	public UILabel weaponNameLabel;

	public static void SetWeaponId(int weapon_id)
	{
		s_weapon_id = weapon_id;
	}

	private void OnEnable()
	{
		UserWeapon weapon = GameZomSetting.GetInstance().weaponWithId(s_weapon_id.ToString());
		if (weaponNameLabel != null && weapon != null)
		{
			weaponNameLabel.text = weapon.name;
		}
	}

	public void OnBuy()
	{
		GameEntry entry = FindObjectOfType(typeof(GameEntry)) as GameEntry;
		if (entry != null)
		{
			entry.ShowPanelHint();
		}
		OnClose();
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
