/*
 * Gift button handler that builds a random claw and gives it to the player. On click it takes the
 * end claw definition from ClawManager and picks random materials and four distinct bonuses for
 * the claw. It then adds the claw to the inventory as a PrizeWheel acquisition, equips it, and
 * hides the button.
 */
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;


public class GiftController : MonoBehaviour
{
	public GameObject giftButton;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

    public void GiftBtnOnClick()
    {
        PayResult();
    }

	void PayResult()
	{
        // The order matters: the claw is added to the inventory before it is set as current, and
        // the button is hidden last so it grants once per showing.
        ClawSaveData newClaw = GenerateGiftClaw();
        if (newClaw == null)
            return;
        MonoBehaviourSingleton<ClawInventory>.Instance.add(newClaw, AcquisitionType.PrizeWheel);
        MonoBehaviourSingleton<ClawInventory>.Instance.set_current_claw(newClaw);
        NGUITools.SetActive(giftButton, false);
	}

    public ClawSaveData GenerateGiftClaw()
    {
        // set the claw up with values from the economy manager
        ClawResourceDefinition cw_def = MonoBehaviourSingleton<ClawManager>.Instance.getEndDefinition();

        // Returns null when ClawManager has no end definition.
        if (cw_def == null)
            return null;

        ClawSaveData claw_data = new ClawSaveData();

        claw_data.ResourceDefinitionID = cw_def.UniqueID;
        // Random.Range with int arguments excludes the upper bound, so each index stays within its
        // materials array.
        claw_data.MaterialIndexPrimary = Random.Range(0, cw_def.MaterialsPrimary.Length);
        claw_data.MaterialIndexSecondary = Random.Range(0, cw_def.MaterialsSecondary.Length);
        int initial_attributes = 4;
        //randomly add attributes to max
        var nonzero_bonuses = new List<ClawBonusBase>(MonoBehaviourSingleton<BonusManager>.Instance.ClawBonuses.FindAll(x => x.Utility > 0));

        //grab random bonuses
        var bonuses = new List<ClawBonusBase>(initial_attributes);

        for (int bi = 0; bi < initial_attributes; ++bi)
        {
            var bonus = UtilityHelper.get_random_object(nonzero_bonuses);
            bonuses.Add(bonus);
            // Removing each picked bonus keeps the four attributes distinct.
            nonzero_bonuses.Remove(bonus);
        }

        //use their types to create attributes on the claw
        foreach (var bonus in bonuses)
        {
            ClawAttribute claw_att = claw_data.add_attribute(bonus.ClawBonusType);
            // Every gift attribute starts at 5 points with a limit of 100.
            claw_att.Points = 5;
            claw_att.PointLimit = 100;
        }

        // The name is generated from the claw's LevelLimit after its attributes are added.
        claw_data.DisplayName = MonoBehaviourSingleton<ClawInventory>.Instance.generate_claw_name(claw_data.LevelLimit);

        return claw_data;
    }

}
