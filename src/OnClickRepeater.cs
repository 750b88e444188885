/*
 * Turns a held press into repeated messages. A press starts a coroutine that waits Delay, then
 * sends the configured message every ClickRate seconds. Any later press event, including the
 * release, stops it.
 */
using UnityEngine;
using System.Collections;

public class OnClickRepeater : MonoBehaviour
{
	public const string ON_CLICK = "OnClick";
	public const string ON_PRESS = "OnPress";

	[SerializeField]
	private float m_delay;

	[SerializeField]
	private float m_click_rate;

	[SerializeField]
	private string m_message = ON_CLICK;

	/// <summary>
	/// This flag is set while the coroutine resends OnPress to its own object, so this component's
	/// OnPress ignores that call instead of restarting the loop.
	/// </summary>
	private bool m_sending;

	public float ClickRate
	{
		get
		{
			return m_click_rate;
		}

		set
		{
			m_click_rate = value;
		}
	}

	public float Delay
	{
		get
		{
			return m_delay;
		}

		set
		{
			m_delay = value;
		}
	}

	public string Message
	{
		get
		{
			return m_message;
		}

		set
		{
			m_message = value;
		}
	}

	private IEnumerator repeat_coroutine()
	{
		yield return new WaitForSeconds(m_delay);
		for (; ; )
		{
			if (m_message == ON_PRESS)
			{
				m_sending = true;
				try
				{
					// This component's own OnPress always receives the message, so SendMessage
					// always finds a receiver; m_sending makes that call return early.
					SendMessage(ON_PRESS, (object)true);
				}
				finally
				{
					m_sending = false;
				}
			}
			else
			{
				SendMessage(m_message, SendMessageOptions.DontRequireReceiver);
			}
			yield return new WaitForSeconds(m_click_rate);
		}
	}

	private void OnPress(bool is_pressed)
	{
		if (m_sending)
		{
			return;
		}
		// Any press event, down or up, cancels a running repeat. Only a press down on an object
		// active in the hierarchy starts a new one.
		StopAllCoroutines();
		if (is_pressed && gameObject.activeInHierarchy)
		{
			StartCoroutine(repeat_coroutine());
		}
	}
}
