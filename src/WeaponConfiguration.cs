/*
 * The zombie mode's shop catalogue, read from the "weapon" resource: the consumable items
 * (grenades, heal, time freeze, head largen, attract target), the character gear (bullet-proofs,
 * gloves, golden clip and bullet) and the payments that a paid sku grants.
 */
using System;

[Serializable]
public class WeaponConfiguration
{
	[Serializable]
	public class ShopItem
	{
		public string id = string.Empty;
		public string name = string.Empty;
		// The price of one.
		public Resource resource;
	}

	[Serializable]
	public class NormalGrenade : ShopItem
	{
		public int damage;
	}

	[Serializable]
	public class HighGrenade : ShopItem
	{
		public int damage;
		public float range;
	}

	[Serializable]
	public class BurnGrenade : ShopItem
	{
	}

	[Serializable]
	public class HealthRecover : ShopItem
	{
	}

	[Serializable]
	public class TimeFreeze : ShopItem
	{
	}

	[Serializable]
	public class HeadLargen : ShopItem
	{
	}

	[Serializable]
	public class ZombieAttractTarget : ShopItem
	{
	}

	[Serializable]
	public class BulletProof : ShopItem
	{
		public int hp;
	}

	[Serializable]
	public class Glove : ShopItem
	{
	}

	[Serializable]
	public class GoldenClip : ShopItem
	{
	}

	[Serializable]
	public class GoldenBullet : ShopItem
	{
	}

	[Serializable]
	public class Payment
	{
		public string sku = string.Empty;
		public Resource resource;
		// The price in cents.
		public int dollar;
		public double cutOffRate;
	}

	public NormalGrenade normalGrenade;
	public HighGrenade highGrenade;
	public BurnGrenade burnGrenade;
	public HealthRecover healthRecover;
	public TimeFreeze timeFreeze;
	public HeadLargen headLargen;
	public ZombieAttractTarget zombieAttractTarget;
	public BulletProof[] bulletProofs = new BulletProof[0];
	public Glove[] gloves = new Glove[0];
	public Payment[] payments = new Payment[0];
	public Payment[] specialOffPayments = new Payment[0];
}
