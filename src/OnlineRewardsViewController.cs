/*
 * The online rewards popup: once the countdown has ended its reward can be collected, which
 * starts the countdown again.
 */
using UnityEngine;

public class OnlineRewardsViewController : MonoBehaviour
{
	public const int COUNTDOWN_SECONDS = 600;

	// Set by the opener.
	[System.NonSerialized] public TopBarLogic topBarLogic;
	[System.NonSerialized] public GameEntry gameEntry;
	public GameObject collectButton;
	public UILabel restTimeLabel;
	public Resource reward = new Resource(0, 100);

	public void updateData()
	{
		if (collectButton != null)
		{
			collectButton.SetActive(CountdownTimer.IsEnd());
		}
		if (restTimeLabel != null)
		{
			long rest = CountdownTimer.RestSeconds();
			restTimeLabel.text = (rest / 60).ToString("00") + ":" + (rest % 60).ToString("00");
		}
	}

	public void OnCollect()
	{
		if (!CountdownTimer.IsEnd())
		{
			return;
		}
		GameZomSetting.GetInstance().addResource(reward);
		CountdownTimer.StartCountdown(COUNTDOWN_SECONDS);
		topBarLogic.updateUserInfo();
		gameEntry.updateData();
		updateData();
	}

	public void OnClose()
	{
		Destroy(gameObject);
	}
}
