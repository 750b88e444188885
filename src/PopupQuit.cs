/*
 * Closes the application from the quit button; a cancel path hides the in-progress display,
 * re-enables input and dismisses the popup.
 */
using System.Collections;
using UnityEngine;

public class PopupQuit : PopupBase
{
	[SerializeField]
	GameObject m_display_transaction_in_progress;

	[SerializeField]
	float m_transaction_timeout;

	void on_quit_cancelled()
	{
		NGUITools.SetActive(m_display_transaction_in_progress, false);
		enable_input(this);
		dismiss();
	}

	public void quit()
	{
		Application.Quit();
	}

	IEnumerator quit_coroutine()
	{
		yield return new WaitForFixedUpdate();

		if (!GooglePlayGamesProxy.Instance.IsAuthenticated)
			yield break;

		yield return new WaitForSeconds(1.0f);

		// Polls once per fixed update, stopping when no transaction is pending or when the
		// timeout, reduced by Time.deltaTime each step, runs out.
		for (float transaction_timeout = m_transaction_timeout;
			GooglePlayGamesProxy.Instance.IsTransactionPending && transaction_timeout > 0.0f;
			transaction_timeout -= Time.deltaTime)
		{
			yield return new WaitForFixedUpdate();
		}
	}
}
