/*
 * Shows a timed popup with a title and a message, setting the title only when a title label is
 * assigned.
 */
using UnityEngine;

public class PopupGenericMessage : PopupTimed
{
	[SerializeField] protected UILabel m_title_label;
	[SerializeField] protected UILabel[] m_message_label;

    public void show(string title, string message)
    {
        show();

        if (m_title_label != null)
        {
            m_title_label.text = title;
        }

        UIHelper.set_text(m_message_label, message);
    }
}
