using UnityEngine;
using UnityEngine.UI;

public class SnipUIAmmoShake : MonoBehaviour
{
	public SnipUIManager snipUIManager;
    float rate;
    float speed;
    // Start is called before the first frame update
    void Start()
    {
        speed = 0;
        rate = 1;
    }

    // Update is called once per frame
    void Update()
    {
		if(rate >= 1 && snipUIManager.showLuckAmmo && speed == 0 )
		{
            speed = -2;
		}
		else if(rate<0.1f)
		{
			speed = 2;
		}
		else if(rate>=1)
		{
			rate = 1;
			speed = 0;
		}
		rate += speed*Time.deltaTime;
    }
}
