/*
 * Tracks a hurt-flash level that rises quickly after startHurt and then decays. Each frame it
 * reads the player's HP through IPlayerState to decide whether to start a slower low-health rise.
 */
using UnityEngine;

public class HurtFadeController : MonoBehaviour {

	public float increaseSpeed=5.0f;
	public float decreaseSpeed=3.0f;
	public float maxAlpha=1.5f;
	float alpha{
		get {return 0;}
		set{}    
	}
	public bool isHurting;
	public bool isIncreasing=false;
    public IPlayerState iPlayerState;
	void Start () {
        // Requires SnipUIManager on this object, or otherwise EndlessSniperUIManager, to supply
        // the HP source.
        if (this.GetComponent<SnipUIManager>() != null)
        {
            iPlayerState = this.GetComponent<SnipUIManager>().playerPropsManager;
        }
        else
        {
            iPlayerState = this.GetComponent<EndlessSniperUIManager>().endlessSniperController;
        }
		
		isIncreasing = false;
		alpha = 0;
	}
		
	public void startHurt(int hp){
		isIncreasing = true;
		increaseSpeed = 5.0f;
		// The peak grows as HP falls: HP 100 gives 1, HP 40 gives 0.6 * 1.5 + 1 = 1.9, and HP 0
		// gives 2.5.
		maxAlpha = (100 - hp) / 100f * 1.5f+1;
	}

	// Update is called once per frame
	void Update () {
		if (alpha > 0&&!isIncreasing) {
			alpha -= Time.deltaTime * decreaseSpeed;
			if (alpha < 0&&iPlayerState.getHp()>30) {
                alpha = 0;
            }
            else if (alpha < 0 && iPlayerState.getHp() <= 30&& iPlayerState.getHp() >0)
            {
                alpha = 0;
                increaseSpeed = 3;
              isIncreasing = true;
                maxAlpha = 80 / 100f;
            }
		}
		if (isIncreasing) {
			alpha += Time.deltaTime * increaseSpeed;
			if (alpha > maxAlpha) {
				isIncreasing = false;
				alpha = maxAlpha;
			}
		}
	}
  
}
