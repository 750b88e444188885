using UnityEngine;
using System.Collections;

// A full-screen fade. Fading in goes from the colour to the scene and removes itself; fading out goes to the
// colour and then loads the current level again (a restart).
public class LevelLoadFade : MonoBehaviour
{
	public Color color = Color.black;

	public void FadeAndLoadLevel(Color fadeColor, float fadeLength, bool fadeIn)
	{
		color = fadeColor;
		color.a = fadeIn ? 1 : 0;
		StopAllCoroutines();
		StartCoroutine(fade(fadeLength, fadeIn));
	}

	private IEnumerator fade(float length, bool fade_in)
	{
		float time = 0;
		while (time < length)
		{
			time += Time.deltaTime;
			float rate = length > 0 ? Mathf.Clamp01(time / length) : 1;
			color.a = fade_in ? 1 - rate : rate;
			yield return null;
		}
		if (!fade_in)
			Application.LoadLevel(Application.loadedLevelName);
		Destroy(gameObject);
	}
}
