/*
 * Shows a claw attribute's name and description through the generic message popup. It then sets
 * the icon, the background color and a level label from the widget's theme and attribute.
 */
using UnityEngine;

public class PopupClawAttribute : PopupGenericMessage
{
	[SerializeField] private WidgetIcon2D m_icon;
	[SerializeField] private UISprite m_color_background;
	[SerializeField] private UILabel m_label_level;
	
	public void show(WidgetClawAttribute widget)
	{
		show(StringDefinitions.build_string(widget.ClawAttribute.ClawBonusType), StringDefinitions.DESCRIPTIONS_CLAW_BONUS[widget.ClawAttribute.ClawBonusType]);

		m_icon.change_sprite(widget.Theme.IconName);
		m_color_background.color = widget.Theme.Color;

		// Below the limit, the label shows points over limit, for example 3 / 5. At or above the
		// limit, only the points value is shown. Each case has an English template and a
		// non-English template.
		if (widget.ClawAttribute.Points < widget.ClawAttribute.PointLimit) {
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN) {
				m_label_level.text = string.Format("Level {0} / {1}", widget.ClawAttribute.Points, widget.ClawAttribute.PointLimit);
			}
			else {
				m_label_level.text = string.Format("等级 {0} / {1}", widget.ClawAttribute.Points, widget.ClawAttribute.PointLimit);
			}
		}
		else {
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN) {
				m_label_level.text = string.Format("Level {0}", widget.ClawAttribute.Points);
			}
			else {
				m_label_level.text = string.Format("最高等级{0}级", widget.ClawAttribute.Points);
			}
		}
	}
}
