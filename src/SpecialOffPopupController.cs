/*
 * Controls a special-offer popup through a lazy singleton. GetInstance returns the cached instance
 * or searches the scene for one; Start sets the cache and OnDestroy clears it. A successful
 * payment grants the offer through OnPaySuccess, refreshes the top bar and closes the popup.
 * updateData reads the first special-offer payment.
 */
using UnityEngine;

public class SpecialOffPopupController : MonoBehaviour
{
	public GameEntry gameEntry;
	
	private WeaponConfiguration.Payment payment;
	
	private static SpecialOffPopupController _instance;
	
	public static SpecialOffPopupController GetInstance ()
	{
		if (_instance == null)
		{
			_instance = FindObjectOfType(typeof(SpecialOffPopupController)) as SpecialOffPopupController;
		}
		return _instance;
	}

	public void OnBuy ()
	{
	}

	private const string BILLING_ID_OFF_GIFT = "com.priratra.gf.off";

	public void OnPaymentSuccess (string billingIdStr, string data)
	{
		// The billing id only sets the index in the log line, 7 for the offer id and -1 otherwise.
		// The grant below does not depend on it.
		int index = -1;
		
		if (billingIdStr.Equals(BILLING_ID_OFF_GIFT))
		{
			index = 7;
		}
		GameZomSetting.GetInstance().OnPaySuccess("sc_zas_s_1");
		
		gameEntry.topBarLogic.updateUserInfo();
		Destroy(gameObject);
		Debug.Log("On billing success : " + index);
    }

	public void OnClose ()
	{
		Destroy(gameObject);
	}

	private void Start ()
	{
		_instance = this;
	}

	private void OnDestroy ()
	{
		_instance = null;
	}

	private void Update ()
	{
		return;
	}

	public void updateData ()
	{
		// The index is fixed at 0, so the first payment is read when the array has entries, and an
		// empty array logs an error.
		int index = 0;
		if (index < GameZomSetting.GetInstance().weaponConfiguration.specialOffPayments.Length)
		{
			payment = GameZomSetting.GetInstance().weaponConfiguration.specialOffPayments[index];
			if (index == 0)
			{
			}
		}
		else
		{
			Debug.LogError("specialOffPayments index error:" + index);
		}
	}
}
