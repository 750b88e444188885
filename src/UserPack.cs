/*
 * The player's inventory: one PackItem per owned item id with its count. For a weapon the entry
 * also keeps the rounds left (restAmmo), so saving the pack keeps the weapon's ammunition.
 */
using System;

[Serializable]
public class UserPack
{
	[Serializable]
	public class PackItem
	{
		public string id = string.Empty;
		public int num;
		public int restAmmo;

		public PackItem()
		{
		}

		public PackItem(string id, int num, int restAmmo)
		{
			this.id = id;
			this.num = num;
			this.restAmmo = restAmmo;
		}
	}

	public PackItem[] pack = new PackItem[0];
}
