/*
 * On Start, replaces the UILabel's text with the localized text for m_key, passing the current
 * text along.
 */
using UnityEngine;

public class LangaugeLocalize : MonoBehaviour 
{
	public string m_key;

	private void Start () 
	{
		string original = transform.GetComponent<UILabel>().text;

		string localize_text = LocalizationText.Instance.GetLocalizeTextByKey(m_key, original);

		transform.GetComponent<UILabel>().text = localize_text;
	}

}
