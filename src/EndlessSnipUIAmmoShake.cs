using UnityEngine;

public class EndlessSnipUIAmmoShake : MonoBehaviour {

	public EndlessSniperUIManager endlessSniperUIManager;
	// Use this for initialization
	void Start () {
		speed = 0;
		rate = 1;

	}
	private float rate;
	private float speed;
	// Update is called once per frame
	void Update () {
		if(rate>=1&&endlessSniperUIManager.showLuckAmmo&&speed==0)
		{
			speed=-2;
		}else
		if(rate<0.1f)
		{
			speed=2;		
		}else
		if(rate>=1)
		{
			rate = 1;			
			speed = 0;		
		}
		rate += speed * Time.deltaTime;		

	}
}
