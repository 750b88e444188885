using UnityEngine;

// Lays its active children out in one row, cellWidth apart, centred on its own position.
public class UIGridMid : MonoBehaviour
{
	public float cellWidth = 100;

	public void Reposition()
	{
		int count = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.activeSelf)
				count++;
		}
		int index = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3((index - (count - 1) / 2f) * cellWidth, child.localPosition.y, child.localPosition.z);
			index++;
		}
	}
}
