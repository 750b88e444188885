/*
 * The level-up notice on the score screen: shows the level's award, and on close tells the score
 * screen (OnLevelupClosed) that it may be left.
 */
using UnityEngine;

public class LevelupController : MonoBehaviour
{
	// Set by the opener.
	[System.NonSerialized] public LevelupAwardConfiguration.LevelupAward award;
	[System.NonSerialized] public GameObject scoreControllerGameObject;
	public UILabel goldLabel;
	public UILabel cashLabel;
	public UILabel itemLabel;

	public void updateData()
	{
		if (award == null)
		{
			return;
		}
		if (goldLabel != null)
		{
			goldLabel.text = award.gold.ToString();
		}
		if (cashLabel != null)
		{
			cashLabel.text = award.cash.ToString();
		}
		if (itemLabel != null && award.item != null)
		{
			itemLabel.text = award.item.name + " x" + award.itemNum;
		}
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
		if (scoreControllerGameObject != null)
		{
			scoreControllerGameObject.SendMessage("OnLevelupClosed", SendMessageOptions.DontRequireReceiver);
		}
	}
}
