// Stand-in for the FPS kit's PlayerWeapons (the player's weapons in order; one is held at a time). The weapon it takes in
// hand is reported up the player's objects as OnChangeWeapon with the weapon's name, as the kit tells the game.
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
	public GameObject[] weaponOrder = new GameObject[0];
	public int childNum = 0;
	public bool switching = false;

	private WeaponBehavior current()
	{
		if (childNum < 0 || childNum >= weaponOrder.Length || weaponOrder[childNum] == null)
			return null;
		return weaponOrder[childNum].GetComponent<WeaponBehavior>();
	}

	void Start()
	{
		if (current() != null)
			take_in_hand();
	}

	private void take_in_hand()
	{
		weaponOrder[childNum].SetActive(true);
		SendMessageUpwards("OnChangeWeapon", weaponOrder[childNum].name, SendMessageOptions.DontRequireReceiver);
	}

	public bool showLuckAmmo
	{
		get
		{
			WeaponBehavior wb = current();
			return wb != null && !wb.unarmed && wb.ammo <= 0 && wb.bulletsLeft <= 0;
		}
	}

	public int currentAmmo()
	{
		WeaponBehavior wb = current();
		return wb == null ? 0 : wb.ammo;
	}

	public void OnStartFire()
	{
		WeaponBehavior wb = current();
		if (wb != null && !switching)
		{
			wb.shooting = true;
			wb.Fire();
		}
	}

	public void OnStopFire()
	{
		WeaponBehavior wb = current();
		if (wb != null)
			wb.shooting = false;
	}

	public void OnReload()
	{
		WeaponBehavior wb = current();
		if (wb != null)
			wb.reload();
	}

	// Takes the next weapon in order that the player has.
	public void OnSwapWeapon()
	{
		for (int step = 1; step < weaponOrder.Length; step++)
		{
			int next = (childNum + step) % weaponOrder.Length;
			WeaponBehavior wb = weaponOrder[next] == null ? null : weaponOrder[next].GetComponent<WeaponBehavior>();
			if (wb != null && wb.haveWeapon)
			{
				if (weaponOrder[childNum] != null)
					weaponOrder[childNum].SetActive(false);
				childNum = next;
				take_in_hand();
				return;
			}
		}
	}

	public void hideWeaponAnimational()
	{
		if (childNum >= 0 && childNum < weaponOrder.Length && weaponOrder[childNum] != null)
			weaponOrder[childNum].SetActive(false);
	}

	// New rounds have arrived: the weapon in hand takes its reserve again from the rounds kept for it, and an empty clip is
	// reloaded from it.
	public void updateWeaponAmmo()
	{
		WeaponBehavior wb = current();
		if (wb == null)
			return;
		if (wb.get_rounds != null)
			wb.ammo = Mathf.Max(0, wb.get_rounds() - wb.bulletsLeft);
		if (wb.bulletsLeft <= 0)
			wb.reload();
	}

	// Each shot is written to the rounds kept for the weapon as it is fired: nothing is left to write here.
	public void saveWeaponAmmo()
	{
	}
}
