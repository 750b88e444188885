/*
 * Forwards damage taken by the head to the zombie's main object through SendMessage, and every
 * frame scales the head by the environment's headLargenRate.
 */
using UnityEngine;

public class ZombieHead : MonoBehaviour {

    public GameObject zombieAI;
    private IZombieEnvironment iZombieEnvironment;

    /*
     * for normal body
     */
    public void ApplyDamage(float damage)
    {
        // Some component on zombieAI must implement OnHeadAttacked; SendMessage reports an error
        // when nothing receives it.
        zombieAI.SendMessage("OnHeadAttacked", damage);
    }
    /*
     * if the head don't have any feature
     */
    public void ApplyDamageNoHeadFeature(float damage)
    {
        zombieAI.SendMessage("OnBodyAttacked", damage);
    }

	// Use this for initialization
	void Start () {
        // The environment comes from whichever of two named player objects exists, preferring
        // PlayerPropsManager over EndlessSniperController on it.
        GameObject playerObject = GameObject.Find("!!!FPS Player Main");

        if (playerObject == null)
        {
            playerObject = GameObject.Find("EndlessSniperController");
        }

        if (playerObject != null)
        {
            iZombieEnvironment = playerObject.GetComponent<PlayerPropsManager>();
            if (iZombieEnvironment == null)
            {
                iZombieEnvironment = playerObject.GetComponent<EndlessSniperController>();
            }
        }
	}
	
    void FixedUpdate()
    {
    }

	// Update is called once per frame
	void Update () {
	}

    void OnAnimatorIK(int layerIndex)
    {
        Debug.Log("OnAnimatorIK:" + layerIndex);
    }
    
    void OnAnimatorMove()
    {
        Debug.Log("OnAnimatorMove");
    }

    void LateUpdate()
    {
         // Applied in LateUpdate, after animation has posed the head, so the scale is not
         // overwritten; it needs iZombieEnvironment from Start.
         transform.localScale = Vector3.one * iZombieEnvironment.headLargenRate;
    }
}
