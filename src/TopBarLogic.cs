/*
 * The lobby's top bar: shows the player's gold, cash and level, and a loading sign while a scene
 * is loading.
 */
using UnityEngine;

public class TopBarLogic : MonoBehaviour
{
	public UILabel goldLabel;
	public UILabel cashLabel;
	public UILabel levelLabel;
	public GameObject loadingObject;

	private void Start()
	{
		updateUserInfo();
	}

	public void updateUserInfo()
	{
		PlayerConfiguration configuration = GameZomSetting.GetInstance().playerConfiguration;
		if (goldLabel != null)
		{
			goldLabel.text = configuration.resource.gold.ToString();
		}
		if (cashLabel != null)
		{
			cashLabel.text = configuration.resource.cash.ToString();
		}
		if (levelLabel != null)
		{
			levelLabel.text = configuration.GetLevel().ToString();
		}
	}

	public void showLoading()
	{
		if (loadingObject != null)
		{
			loadingObject.SetActive(true);
		}
	}
}
