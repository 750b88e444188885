/*
 * Eases this object's local rotation toward identity and its local position toward zero each
 * frame. It also eases Camera.main's field of view toward fov. Each rate is multiplied by
 * smoothDeltaTime, so any offset decays toward rest.
 */
using UnityEngine;

public class EndlessSniperCameraKickBack : MonoBehaviour {

	public float fov;
    public float returnSpeed = 4.0f;
    public float returnPositionSpeed = 2f;
	public float returnFovSpeed = 0.5f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.identity, Time.smoothDeltaTime * returnSpeed);		
        transform.localPosition = Vector3.Slerp(transform.localPosition, Vector3.zero, Time.smoothDeltaTime * returnPositionSpeed);
		// The lerp factor is the fraction of the gap closed in one frame. For example, 0.5 × 0.02
		// s closes 1%.
		Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, fov, Time.smoothDeltaTime * returnFovSpeed);
	


	}
}
