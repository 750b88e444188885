/*
 * Shop widget for boost products. It refuses a purchase with an error popup while this boost is
 * inactive and the maximum number of active boosts is reached, and it shows the unavailable sprite
 * in that same state.
 */
using UnityEngine;

public class WidgetProductBoost : WidgetProductBase
{
	[SerializeField] private UISprite m_unavailable;
	
	public ProductStandardBoost Product
	{
		get { return Data as ProductStandardBoost; }
	}

	public override void on_purchase_click()
	{
		if (!MonoBehaviourSingleton<BoostManager>.Instance.get_boost(Product.BoostType).IsActive && MonoBehaviourSingleton<BoostManager>.Instance.HasMaxActiveBoosts)
		{
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("Error", "You already have the maximum amount of active Boosts!");
			}
			else
			{
				MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("错 误", "道具使用已达上限！");
			}
		}
		else
		{
			confirm_purchase(Product.Price);
		}
	}

	public override void refresh()
	{
		if (Product == null)
		{
			NGUITools.SetActive(gameObject, false);
		}
		else
		{
			Boost boost = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(Product.BoostType);
			NGUITools.SetActive(m_unavailable, !boost.IsActive && MonoBehaviourSingleton<BoostManager>.Instance.HasMaxActiveBoosts);
			
			// The duration is divided by 60 for the minutes label. For example, 120 gives 2, which
			// is greater than 1, so the label reads "2 Minutes"; 60 gives "1 Minute".
			float num = boost.ActivationDurationIAP / 60f;
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				m_label_amount.text = string.Format("{0} " + ((num > 1) ? "Minutes" : "Minute"), num.ToString("N0"));
			}
			else
			{
				m_label_amount.text = string.Format("{0} 分钟", num.ToString("N0"));
			}			
			
			base.refresh();
		}
	}
}
