/*
 * Rotates the camera with the mouse while the left button is held, at five times the axis input.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static bool isMoveCamera = false;
	private Vector3 lastPos = Vector3.zero;

    void Start()
    {
        isMoveCamera = false;
    }
    // Update is called once per frame

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            float sensitivity = 5;
            float horizontal = sensitivity * Input.GetAxis("Mouse X");
            float vertical = sensitivity * Input.GetAxis("Mouse Y");
            // Mouse Y is negated so dragging up pitches the view up; local yaw after pitch builds
            // up roll, which the next line zeroes.
            transform.Rotate(-vertical, horizontal, 0f);
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        }
    }

    public Camera ignoreCamera;
}
