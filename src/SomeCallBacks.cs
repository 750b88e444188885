/*
 * Routes payments and gifts into GameZomSetting. Awake subscribes PaySuccess to the payment event
 * and OnDestroy removes it. The gift handlers parse the amount string with int.Parse, which throws
 * on non-numeric text, then credit the player and refresh "PanelLogic" and "Top" if they exist.
 */
using UnityEngine;
using System;

public class SomeCallBacks : MonoBehaviour
{
	/// <summary>
	/// A gem amount goes to addGold, while AddGiftGold passes its amount to addCash. The refresh
	/// targets are looked up by name on every call.
	/// </summary>
	public void AddGiftGem (string gem)
	{
		GameZomSetting.GetInstance().addGold(int.Parse(gem));
		
		GameObject panelLogicObj = GameObject.Find("PanelLogic");
		if (panelLogicObj!=null)
        {
			panelLogicObj.SendMessage("updateTopBar");
        }
		
		GameObject topObj = GameObject.Find("Top");
		if (topObj!=null)
		{
			topObj.SendMessage("updateUserInfo");
		}
	}

	private void AddGiftGold (string gold)
	{
		GameZomSetting.GetInstance().addCash(int.Parse(gold));
		
		GameObject panelLogicObj = GameObject.Find("PanelLogic");
		if (panelLogicObj!=null)
        {
			panelLogicObj.SendMessage("updateTopBar");
        }
		
		GameObject topObj = GameObject.Find("Top");
		if (topObj!=null)
		{
			topObj.SendMessage("updateUserInfo");
		}
	}

	private void AddVirtualCash ()
	{
	}

	private void Awake ()
	{
		CytarenSdk.PaySuccess += PaySuccess;
		AddVirtualCash();
	}

	private void OnDestroy ()
	{
		CytarenSdk.PaySuccess -= PaySuccess;
	}

	private void CheckPayItems ()
	{
		try
		{
		}
		catch (Exception ex)
		{
			Debug.Log(ex);
		}
	}

	private void OnApplicationFocus (bool focus)
	{
		if (focus)
		{
			CheckPayItems();
			AddVirtualCash();
		}
	}

	private void PaidSuccess ()
	{
        CheckPayItems();
	}

	/// <summary>
	/// The purchase is recorded in the settings first, then the shop and panel objects are notified
	/// if present.
	/// </summary>
	private void PaySuccess (string sku)
	{
        Debug.Log("PaySuccess:" + sku);
		GameZomSetting.GetInstance().OnPaySuccess(sku);

        GameObject shopManagerLogicObj = GameObject.Find("ShopManagerLogic");
		if (shopManagerLogicObj!=null)
        {
			shopManagerLogicObj.SendMessage("OnPaySuccess");
        }

        GameObject panelLogicObj = GameObject.Find("PanelLogic");
		if (panelLogicObj!=null)
        {
			panelLogicObj.SendMessage("OnPaySuccess");
        }
	}
}
