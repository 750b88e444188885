/*
 * The zombie mode's "loading" scene: LevelController sets levelName and loads this scene, which
 * then loads that level on its first frame.
 */
using System.Collections;
using UnityEngine;

public class LoadingScenLogic : MonoBehaviour
{
	public static string levelName;

	private void Start()
	{
		StartCoroutine(load_level());
	}

	private IEnumerator load_level()
	{
		yield return null;
		if (!string.IsNullOrEmpty(levelName))
		{
			Application.LoadLevel(levelName);
		}
	}
}
