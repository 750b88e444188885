/*
 * Hands the proc to BonusManager to activate a random claw bonus at the given or current level.
 */
using UnityEngine;
using System;

public class ClawBonusRandom : ClawBonusBase
{
    public override ClawBonusType ClawBonusType
    {
        get { return ClawBonusType.Random; }
    }

    public override void activate_bonus_effect(int? level = null)
    {
        MonoBehaviourSingleton<BonusManager>.Instance.activate_random_claw_bonus(level ?? Level);
    }
}
