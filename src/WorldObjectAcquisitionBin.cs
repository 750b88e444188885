/*
 * Hands any WorldObject that enters this trigger to the WorldObjectFactory singleton's acquire
 * method.
 */
using UnityEngine;

public class WorldObjectAcquisitionBin : MonoBehaviour 
{
	private void OnTriggerEnter(Collider other)
	{
		WorldObject worldObject = other.GetComponent<WorldObject>();
		
		// Colliders without a WorldObject component on their object are ignored.
		if (worldObject != null)
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.acquire(worldObject);
		}
	}
}
