/*
 * The lucky-money popup: shows the resource it holds, and on collect adds it to the player and
 * asks the object that pushed it to refresh its top bar.
 */
using UnityEngine;

public class LuckOfMoneyController : MonoBehaviour
{
	// Set by the opener.
	[System.NonSerialized] public GameObject pushNotificationObject;
	[System.NonSerialized] public Resource resource;
	public UILabel goldLabel;
	public UILabel cashLabel;

	public void updateData()
	{
		if (goldLabel != null)
		{
			goldLabel.text = resource.gold.ToString();
		}
		if (cashLabel != null)
		{
			cashLabel.text = resource.cash.ToString();
		}
	}

	public void OnCollect()
	{
		GameZomSetting.GetInstance().addResource(resource);
		if (pushNotificationObject != null)
		{
			pushNotificationObject.SendMessage("updateTopBar", SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
}
