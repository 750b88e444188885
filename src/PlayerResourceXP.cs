using UnityEngine;

public class PlayerResourceXP : PlayerResource 
{
	public override void change_amount(int delta, PlayerResourceSource source)
	{
		// only apply the multiplier when the user is gaining xp. by simply applying the multiplier the user is simply gaining more than they should when they've already gained to a new tier
		// if they're losing xp we should allow that to go through unmodified
		if (delta > 0) {
			delta = Mathf.FloorToInt(delta * ABVariables.CANT_MAKE_UP_MY_MIND_XP_MULTIPLIER.Value);
		}

		base.change_amount(delta, source);
	}
}
