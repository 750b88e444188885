/*
 * Opens the shop on a stored currency type. init ignores types other than the three currencies and
 * keeps the previous value.
 */
using UnityEngine;

public class WidgetSales : MonoBehaviour
{
	private PlayerResourceType m_active_type;
	
	public void init( PlayerResourceType type )
	{
		if ( type == PlayerResourceType.CurrencyPrimary || type == PlayerResourceType.CurrencyLimited || type == PlayerResourceType.CurrencyPremium )
		{
			m_active_type = type;
		}
	}
	
	public void on_button_click()
	{
		MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenShop>().show( m_active_type );
	}
}
