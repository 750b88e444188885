/*
 * Shop cell for one character item: updateData decides whether the item still has to be bought, by
 * checking the player's pack, and OnBuyOrEquip sends a click to the manager's buy or equip path
 * accordingly.
 */
using UnityEngine;

public class EquipCharacterCell : MonoBehaviour {

    public EquipManagerLogic manager;

    public WeaponConfiguration.ShopItem characterItem;

    public bool isBuy;

    void Start () {	
	}

    public void OnBuyOrEquip()
    {
        if(isBuy)
        {
            manager.OnBuyCharacter(characterItem);
        }
        else
        {
            manager.OnEquipCharacter(characterItem);
        }
    }
	// Update is called once per frame
	void Update () {
    }

    public void updateData()
    {
        if(characterItem != null)
        {
            // An item missing from the pack must be bought; otherwise it can be equipped.
            if(GameZomSetting.GetInstance().GetPackItem(characterItem.id) == null)
            {
                isBuy = true;
            }
            else
            {
                isBuy = false;
            }

            if(characterItem is WeaponConfiguration.BulletProof && GameZomSetting.GetInstance().playerConfiguration.bulletProof.itemId == characterItem.id)
            {
            }
            if(characterItem is WeaponConfiguration.Glove && GameZomSetting.GetInstance().playerConfiguration.glove.itemId == characterItem.id)
            {
            }
            if(characterItem is WeaponConfiguration.GoldenClip && GameZomSetting.GetInstance().playerConfiguration.goldenClip.itemId == characterItem.id)
            {
            }
            if(characterItem is WeaponConfiguration.GoldenBullet && GameZomSetting.GetInstance().playerConfiguration.goldenBullet.itemId == characterItem.id)
            {
            }
        }
    }
}
