/*
 * Plays the assigned particle system and, when a sound type other than None is set, the matching
 * sound through SoundManager.
 */
using UnityEngine;

public class AnimationListener : MonoBehaviour
{
	#region MEMBERS
	[SerializeField] ParticleSystem m_particle_system;
	[SerializeField] SoundType m_sound_type = SoundType.None;
	#endregion

	#region PUBLIC METHODS
	public void play_particle_system()
	{
		m_particle_system.Play();

		if (m_sound_type != SoundType.None)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.play_sound(m_sound_type);
		}
	}
	#endregion

}
