/*
 * A mission on the lobby map: a tap shows that mission's info.
 */
using UnityEngine;

public class MapButton : MonoBehaviour
{
	public int missionIndex;

	private void OnClick()
	{
		GameEntry entry = FindObjectOfType(typeof(GameEntry)) as GameEntry;
		if (entry != null)
		{
			entry.OnShowMissionInfo(missionIndex);
		}
	}
}
