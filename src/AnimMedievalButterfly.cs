/*
 * Shows exactly one randomly chosen butterfly and hides the rest before each loop of the base
 * animation.
 */
using UnityEngine;

public class AnimMedievalButterfly : AnimBase
{
	#region MEMBERS
	[SerializeField] private GameObject[] 	m_butterflies;
	#endregion
	
	#region PRIVATE METHODS
	protected override void play()
	{
		int butterfly_index = Random.Range(0, m_butterflies.Length);
		for (int i = 0; i < m_butterflies.Length; ++i)
		{
			NGUITools.SetActive(m_butterflies[i], i == butterfly_index);
		}

		base.play();
	}
	
	#endregion
}
