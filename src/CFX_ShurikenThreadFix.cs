/*
 * On each enable, emission is turned off on every particle system in this object and its active
 * children; a coroutine turns it back on and restarts them one frame later.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private ParticleSystem[] systems;
	
	private void OnEnable()
	{
		//Get all particle systems
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach (var ps in systems)
		{
			//Disable particle systems
            ps.enableEmission = false;
		}
		//Wait
		StartCoroutine("WaitFrame");
	}
    
    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (var ps in systems)
        {
            //Enable particle systems and play
            ps.enableEmission = true;
            // Passing true also restarts child systems.
            ps.Play(true);
        }
    }
}
