/*
 * Turns a hurt indicator about its Z axis to face the hit direction and moves an internal alpha up
 * to maxAlpha and back to zero. GotHurt sets the target angle and starts the rise, and Update
 * advances both each frame.
 */
using UnityEngine;

public class HurtDirectorController : MonoBehaviour {

	public float maxAlpha;
	private float _alpha;
	float alpha
	{
		get{return _alpha;}
		set{_alpha = value;}
	}
	void Start () {
	}

	public Quaternion targetAngel;
	public float angelSpeed;
	public float upAlphaSpeed;
	public float downAlphaSpeed;
	public float alphaSpeed = 0f; // 0,停止；+，增加；-，减少

	public void GotHurt(float angle){
		Debug.Log ("GotHurt:"+angle);
		targetAngel = Quaternion.Euler (0f, 0f, angle);
		// When fully faded, the indicator snaps to the new angle instead of sweeping from the old
		// one.
		if (alpha <= 0f) {
			this.transform.localRotation = targetAngel;
		}
		alphaSpeed = upAlphaSpeed;
	}

	public bool debug = false;
	public float debugAngel = 0f;

	// Update is called once per frame
	void Update () {
		if (alphaSpeed != 0f) {
			alpha += alphaSpeed * Time.deltaTime;
			if (alpha > maxAlpha) {
				// Falling back to zero relies on downAlphaSpeed being negative, as the field
				// comment describes.
				alphaSpeed = downAlphaSpeed;
			}

			if (alpha < 0f) {
				// stop and reset alpha
				alphaSpeed = 0f;
				alpha = 0f;
			}
		}

		if(Quaternion.Angle(this.transform.localRotation, targetAngel)>=0.001f){
			this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, targetAngel, Time.smoothDeltaTime*angelSpeed);
		}

		if (debug) {
			GotHurt (debugAngel);
			debug = false;
		}
	}
}
