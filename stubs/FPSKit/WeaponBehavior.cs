// Stand-in for the FPS kit's WeaponBehavior (one weapon: clip, reserve ammo, firing and reloading). Where the game keeps
// the weapon's rounds (the clip's and the reserve's together), the host links them with get_rounds and set_rounds: a shot
// is taken from them, and PlayerWeapons.updateWeaponAmmo takes the reserve again from them.
using System.Collections;
using UnityEngine;

public class WeaponBehavior : MonoBehaviour
{
	public bool haveWeapon = true;
	public bool unarmed = false;
	public int damage = 10;
	public float range = 100f;
	public float fireRate = 0.1f;
	public LayerMask bulletMask = -1;
	public int bulletsPerClip = 30;
	public int bulletsToReload = 30;
	public int bulletsLeft = 30;
	public int ammo = 150;
	public float reloadTime = 1.5f;
	public float meleeSwingDelay = 0f;
	public bool lastReload = false;
	public float reloadLastStartTime = 0f;
	public float reloadLastTime = 0f;
	public bool shooting = false;
	public bool reloading = false;

	[System.NonSerialized] public System.Func<int> get_rounds;
	[System.NonSerialized] public System.Action<int> set_rounds;

	private float m_last_shot_time = -1000f;

	// One shot along the main camera's view; what it hits gets ApplyDamage with the weapon's damage.
	public void Fire()
	{
		if (reloading || bulletsLeft <= 0 || Time.time - m_last_shot_time < fireRate)
			return;
		m_last_shot_time = Time.time;
		bulletsLeft--;
		if (set_rounds != null)
			set_rounds(get_rounds() - 1);
		Camera cam = Camera.main;
		RaycastHit hit;
		if (cam != null && Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range, bulletMask.value))
			hit.collider.SendMessage("ApplyDamage", (float)damage, SendMessageOptions.DontRequireReceiver);
		if (bulletsLeft <= 0)
			reload();
	}

	public void reload()
	{
		if (reloading || ammo <= 0 || bulletsLeft >= bulletsPerClip)
			return;
		StartCoroutine(reload_clip());
	}

	private IEnumerator reload_clip()
	{
		reloading = true;
		reloadLastStartTime = Time.time;
		reloadLastTime = reloadTime;
		yield return new WaitForSeconds(reloadTime);
		int needed = Mathf.Min(bulletsPerClip - bulletsLeft, ammo);
		bulletsLeft += needed;
		ammo -= needed;
		reloading = false;
	}
}
