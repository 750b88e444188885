// Stand-in for the FPS kit's PlayerWeapons (the player's weapons in order; one is held at a time).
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
				weaponOrder[childNum].SetActive(true);
				return;
			}
		}
	}

	public void hideWeaponAnimational()
	{
		if (childNum >= 0 && childNum < weaponOrder.Length && weaponOrder[childNum] != null)
			weaponOrder[childNum].SetActive(false);
	}

	// New reserve ammo has arrived: an empty clip is reloaded from it.
	public void updateWeaponAmmo()
	{
		WeaponBehavior wb = current();
		if (wb != null && wb.bulletsLeft <= 0)
			wb.reload();
	}

	// The kit keeps ammo on its weapons only; it has no store of its own to write to.
	public void saveWeaponAmmo()
	{
	}
}
