/*
 * Turns the climbing flag on playerObj's FPSRigidBodyWalker on when a collider tagged Player
 * enters this trigger and off when it leaves.
 */
using UnityEngine;

public class Ladder : MonoBehaviour
{
	public GameObject playerObj;
	/// <summary>
	/// Once set, further enters do nothing until an exit clears this flag.
	/// </summary>
	bool triggerState;
    
    void OnTriggerEnter(Collider other)
    {

        FPSRigidBodyWalker playerscript = playerObj.GetComponent<FPSRigidBodyWalker>();
        
        if (!triggerState && other.gameObject.tag == "Player")
        {
            triggerState = true;
            playerscript.climbing = true;
        }


    }

    void OnTriggerExit(Collider other)
    {
        FPSRigidBodyWalker playerscript = playerObj.GetComponent<FPSRigidBodyWalker>();
        if (other.gameObject.tag == "Player")
        {
            triggerState = false;
            playerscript.climbing = false;
        }

       
    }
}
