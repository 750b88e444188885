/*
 * Grants one CurrencyLimited unit per 60 seconds of game time.
 */
using UnityEngine;

public class BonusController : MonoBehaviour
{
	private const float BonusTime = 60f;

	private float nextBonusTime;

	private void Start ()
	{
		this.nextBonusTime = Time.time + BonusController.BonusTime;
	}

	private void Update ()
	{
		if (Time.time > this.nextBonusTime)
		{
			// Stepping from the old deadline keeps a fixed 60 second grid.
			this.nextBonusTime += BonusController.BonusTime;
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.CurrencyLimited, 1, PlayerResourceSource.Invalid);
		}
	}
}
