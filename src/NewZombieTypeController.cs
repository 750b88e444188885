using UnityEngine;

// The notice that a new kind of zombie comes in this mission; closing it hands back to the mission UI.
public class NewZombieTypeController : MonoBehaviour
{
	public SnipUIManager snipUIManager;

	public void OnClose()
	{
		gameObject.SetActive(false);
		if (snipUIManager != null)
			snipUIManager.hideNewZombieTypeController();
	}
}
