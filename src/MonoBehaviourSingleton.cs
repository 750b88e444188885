/*
 * Caches one T per type, searching the scene while unset or destroyed; the setter replaces it
 * directly.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = Object.FindObjectOfType<T>();
			}

			return s_instance;
		}
		set { s_instance = value; }
	}
}
