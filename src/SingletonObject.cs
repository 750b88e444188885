/*
 * Lazily finds and caches the first scene object of type T when nothing is cached; the setter
 * replaces the cached instance.
 */
using UnityEngine;

public class SingletonObject<T> where T : class
{
	private T m_instance;
	public T Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
				if(Application.isPlaying)
				{
					string error = "Unexpected Access of an Instance: " + typeof(T).ToString();
				}
			}
			return m_instance;
		}
		set
		{
			m_instance = value;
		}
	}
}
