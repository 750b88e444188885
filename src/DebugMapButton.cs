/*
 * A mission of the debug mission list: a tap starts that mission straight away.
 */
using UnityEngine;

public class DebugMapButton : MonoBehaviour
{
	public int missionIndex;

	private void OnClick()
	{
		GameEntry entry = FindObjectOfType(typeof(GameEntry)) as GameEntry;
		if (entry != null)
		{
			entry.OnStartStory(missionIndex);
		}
	}
}
