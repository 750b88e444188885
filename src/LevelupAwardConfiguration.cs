/*
 * What each player level grants on reaching it, read from the "levelupAward" resource:
 * levelupAwards[n - 1] is given when level n is passed.
 */
using System;
using System.Xml.Serialization;

public class LevelupAwardConfiguration
{
	[Serializable]
	public class LevelupAward
	{
		[XmlAttribute] public string itemId = string.Empty;
		[XmlAttribute] public int itemNum;
		[XmlAttribute] public int gold;
		[XmlAttribute] public int cash;

		[XmlIgnore]
		public WeaponConfiguration.ShopItem item
		{
			get { return GameZomSetting.GetInstance().GetItemWithId(itemId); }
		}
	}

	public LevelupAward[] levelupAwards;

	public LevelupAwardConfiguration()
	{
		levelupAwards = XmlConfiguration.ReadResource<LevelupAward[]>(GameZomSetting.RES_TEXT_LVUPREWARD);
		if (levelupAwards == null)
		{
			levelupAwards = new LevelupAward[0];
		}
	}
}
