/*
 * A weapon of the zombie mode as read from the "snip_zombie_weapon" resource: its stats, clip,
 * unlock level and ammo price. The player owns it when the pack holds its id; the rounds left are
 * kept on that pack entry, so they are saved with the pack.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class UserWeapon
{
	public string id = string.Empty;
	public string name = string.Empty;
	public int unlockLevel;
	public bool isMelee;
	public int damage;
	public double fireRate;
	public double minfireRate;
	public double acc;
	public double reloadRate;
	// Rounds in one clip; 0 for a weapon without ammunition.
	public int ammo;
	// Rounds one ammo purchase adds, and its price.
	public int buyAmmoCount;
	public Resource ammoResource;

	[XmlIgnore]
	public int restAmmo
	{
		get
		{
			UserPack.PackItem item = GameZomSetting.GetInstance().GetPackItem(id);
			return item != null ? item.restAmmo : 0;
		}
		set
		{
			UserPack.PackItem item = GameZomSetting.GetInstance().GetPackItem(id);
			if (item != null)
			{
				item.restAmmo = value;
			}
		}
	}

	public void addAmmo()
	{
		restAmmo += buyAmmoCount;
	}

	public Resource buyAmmoResource()
	{
		return ammoResource;
	}

	public bool hasWeapon()
	{
		return GameZomSetting.GetInstance().getPackItemNum(id) > 0;
	}
}
