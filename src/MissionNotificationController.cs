using UnityEngine;
using System.Collections;

// Shows a mission's lines one after the other, each for wordTime seconds, then hides itself.
public class MissionNotificationController : MonoBehaviour
{
	public float wordTime = 2.5f;
	public string currentWord;

	public void ShowNotification(string[] words)
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(show_words(words));
	}

	private IEnumerator show_words(string[] words)
	{
		foreach (string word in words)
		{
			currentWord = word;
			yield return new WaitForSeconds(wordTime);
		}
		currentWord = null;
		gameObject.SetActive(false);
	}
}
