using UnityEngine;

/// <summary>
/// Script information regarding a prize, what they do, and how to exchange them.
/// </summary>
public class PopupPrizeInfo : PopupBase
{
    [SerializeField] WidgetRarity m_rarity;
    [SerializeField] WidgetIcon2D m_icon;
    [SerializeField] UIButton m_button_exchange;
    [SerializeField] UILabel m_title;
    [SerializeField] UILabel m_count;

    /// <summary>
    /// Prize for this popup.
    /// </summary>
    LootPrize m_prize;

    /// <summary>
    /// Exchange one of the current prize for its sell value.
    /// </summary>
    public void on_exchange_click()
    {
        // Listens to flyoffs to start fading out the widget.
        PlayerResource.on_resource_changed_event += on_resource_changed_listener;
        m_prize.sell_prize(1);
        refresh();
    }

    /// <summary>
    /// Plays the sound effect for this prize.
    /// </summary>
    public void on_prize_click()
    {
        if (m_prize != null && m_icon.Sprite.enabled)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.play_prize_sound(m_prize.UniqueID);
        }
    }

    /// <summary>
    /// Handles listens to player resource gain flyoffs.
    /// </summary>
    void on_resource_changed_listener(PlayerResourceType type, int amount, int delta, PlayerResourceSource source)
    {
        if (type == m_prize.SellValue.ResourceType && source == PlayerResourceSource.SellPrize)
        {
            PlayerResource.on_resource_changed_event -= on_resource_changed_listener;

            MonoBehaviourSingleton<FlyoffManager>.Instance.show_popup_resource_flyoffs(
                this,
                type,
                delta,
                delay: 0f,
                origin: m_button_exchange.transform,
                min_digits_to_display: 0
            );
        }
    }

    /// <summary>
    /// Refresh the values and states of this popup.
    /// </summary>
    public void refresh()
    {
        if (m_prize != null)
        {
            m_icon.Sprite.enabled = (m_prize.PrizeLineLevel > 0 || m_prize.PrizeCount > 0);
            string amount_tip = string.Empty;

   			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
    		{
        		amount_tip = string.Format(
            		"Exchange one {0}\nfor {1} Tickets",
            		m_prize.DisplayName,
            		m_prize.SellValue.ChangeAmount
        		);
    		}else{
        		amount_tip = string.Format(
            		"兑换娃娃{0}\n可获得{1}爪票",
            		m_prize.DisplayName,
           			 m_prize.SellValue.ChangeAmount
        		);
    		}

            m_title.text = m_prize.PrizeCount > 0 ? amount_tip : m_prize.DisplayName;
            m_count.text = m_prize.PrizeCount.ToString();
            m_button_exchange.isEnabled = m_prize.PrizeCount > 0;
        }
    }

    /// <summary>
    /// Show the specified prize.
    /// </summary>
    public void show(LootPrize prize)
    {
        show();
        m_prize = prize;
        m_icon.change_sprite(m_prize);
        m_rarity.set_rarity(prize.Rarity);
        refresh();
    }
}
