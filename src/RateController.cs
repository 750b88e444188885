/*
 * Handles the two ways out of the rate prompt. Each handler updates the player configuration,
 * saves it, then destroys the prompt object.
 */
using UnityEngine;

public class RateController : MonoBehaviour
{

    public RateController()
    {
    }
    
    public void OnClose()
    {
        // Closing without rating only advances the show counter; hasRated is left unchanged.
        GameZomSetting.GetInstance().playerConfiguration.rateShowIndex++;
        GameZomSetting.GetInstance().save();
        Destroy(gameObject);
    }

    public void OnRate()
    {
        GameZomSetting.GetInstance().playerConfiguration.hasRated = true;
        GameZomSetting.GetInstance().save();
        Destroy(gameObject);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
