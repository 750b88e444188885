using UnityEngine;

// A warning line (such as the next wave) shown over the game; it goes away after lifeTime seconds.
public class MissionWarningWord : MonoBehaviour
{
	public float lifeTime = 2.0f;
	public string word;

	public void SetWord(string word)
	{
		this.word = word;
		Destroy(gameObject, lifeTime);
	}
}
