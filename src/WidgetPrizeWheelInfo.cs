/*
 * Fills a prize wheel info panel with currency quantities, the spin cost and a free spin
 * description. It picks between the free and purchase spin buttons from the player's spin count.
 * show activates the object and can play the panel tween forward. dismiss plays the tween in
 * reverse and deactivates the object once the tween's duration has passed. disableButton and
 * enableButton switch the BoxColliders of both spin buttons, so clicks can be blocked without
 * hiding the buttons.
 */
using UnityEngine;

public class WidgetPrizeWheelInfo : MonoBehaviour
{
	[SerializeField] private UIButton m_button_spin_free;
	[SerializeField] private UIButton m_button_spin_purchase;
	[SerializeField] private UITweener m_tween_panel;
	[SerializeField] private UILabel m_label_currency_premium;
	[SerializeField] private UILabel m_label_currency_limited_00;
	[SerializeField] private UILabel m_label_currency_limited_01;
	[SerializeField] private UILabel m_label_currency_limited_02;
	[SerializeField] private UILabel m_label_spint_cost;
	[SerializeField] private UILabel m_label_free_spins;
	[SerializeField] private bool m_brief_text;

	public Transform TransformButtonSpin
	{
		// If the purchase button is active its transform is returned. Otherwise the free button's
		// transform is returned, even when that button is inactive too.
		get { return m_button_spin_purchase.gameObject.activeSelf ? m_button_spin_purchase.transform : m_button_spin_free.transform; }
	}
	
	public float TweenDuration
	{
		get { return m_tween_panel.duration; }
	}

	public void dismiss()
	{
		if (gameObject.activeSelf)
		{
			m_tween_panel.PlayReverse();
			// Deactivation waits for the tween duration so the reverse animation can be seen to
			// finish. Calling dismiss on an inactive object does nothing.
			GameHelper.wait_to_call(this, () => NGUITools.SetActive(gameObject, false), m_tween_panel.duration);
		}
	}

	public void show(int cost_per_spin, bool needTween = true)
	{
		NGUITools.SetActive(gameObject, true);	
		
		m_label_free_spins.text = StringDefinitions.build_description(PlayerResourceType.PrizeWheelSpin, m_brief_text);
		m_label_currency_limited_00.text = MonoBehaviourSingleton<PrizeWheelLogic>.Instance.get_quantity(PrizeWheelSlotType.CurrencyLimited00).ToString("N0");
		m_label_currency_limited_01.text = MonoBehaviourSingleton<PrizeWheelLogic>.Instance.get_quantity(PrizeWheelSlotType.CurrencyLimited01).ToString("N0");
		m_label_currency_limited_02.text = MonoBehaviourSingleton<PrizeWheelLogic>.Instance.get_quantity(PrizeWheelSlotType.CurrencyLimited02).ToString("N0");
		m_label_currency_premium.text = MonoBehaviourSingleton<PrizeWheelLogic>.Instance.get_quantity(PrizeWheelSlotType.CurrencyPremium).ToString("N0");
		m_label_spint_cost.text = cost_per_spin.ToString();
		
		int spins = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrizeWheelSpin);
		// With 0 spins only the purchase button shows, and with 3 spins only the free button
		// shows. A negative count would hide both.
		NGUITools.SetActive(m_button_spin_purchase, (spins == 0));
		NGUITools.SetActive(m_button_spin_free, (spins > 0));

		if (needTween)
		{
			m_tween_panel.PlayForward();
		}
	}

	public void disableButton()
	{
		if(m_button_spin_purchase.GetComponent<BoxCollider>().enabled)
		{
			m_button_spin_purchase.GetComponent<BoxCollider>().enabled = false;
		}

		if(m_button_spin_free.GetComponent<BoxCollider>().enabled)
		{
			m_button_spin_free.GetComponent<BoxCollider>().enabled = false;
		}
	}

	public void enableButton()
	{
		if(! m_button_spin_purchase.GetComponent<BoxCollider>().enabled)
		{
			m_button_spin_purchase.GetComponent<BoxCollider>().enabled = true;
		}

		if(! m_button_spin_free.GetComponent<BoxCollider>().enabled)
		{
			m_button_spin_free.GetComponent<BoxCollider>().enabled = true;
		}
	}
}
