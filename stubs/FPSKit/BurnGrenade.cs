// Stand-in for the FPS kit's burn grenade (its blast sets the zombies in its radius on fire).
using UnityEngine;

public class BurnGrenade : Grenade
{
	protected override void hit(GameObject zombie)
	{
		zombie.SendMessage("GotBurned", damage, SendMessageOptions.DontRequireReceiver);
	}
}
