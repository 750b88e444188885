/*
 * The lobby's gift package dialog (type 0 the small gift, 5 the big gift). Buying goes the way of
 * the lobby's other payments: the payment hint panel is shown; a paid purchase arrives through
 * SomeCallBacks.
 */
using UnityEngine;

public class GiftDialogController : MonoBehaviour
{
	private static int s_dialog_type;

	// Set by the opener.
	[System.NonSerialized] public GameEntry curGameEntry;

	public static void SetDialogType(int type)
	{
		s_dialog_type = type;
	}

	public void OnBuy()
	{
		curGameEntry.ShowPanelHint();
		OnClose();
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
