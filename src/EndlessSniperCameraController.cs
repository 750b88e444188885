/*
 * Turns the camera from touch drag. Each frame it drops touches that hit colliders on
 * ignoreCamera's layer and follows the leftmost remaining finger. It adds that finger's offset
 * from where the touch began to yaw and pitch. The yaw and pitch accumulate across frames, are
 * clamped, and are applied around the rotation captured in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndlessSniperCameraController : MonoBehaviour {

    public float mobileTouchFixRate = 0.1f;
    class FPSTouch
    {
        public Touch touch;
        public Vector2 position;
        public Vector2 startPosition;


    }
    public float minimumX = -60F;
    public float maximumX = 60F;

    private float maximumY = 75F;
    private float minimumY = -75F;

    /// <summary>
    /// Brings an angle into the range -180 to 180 and then clamps it. For example, 350 becomes -10,
    /// and -200 becomes 160, which a max of 60 clamps to 60.
    /// </summary>
    private FPSTouch currentFPSTouch; public static float ClampAngle(float angle, float min, float max)
    {
        angle %= 360;
        if ((angle >= -360F) && (angle <= 360F))
        {
            if (angle < -180F)
            {
                angle += 360F;
            }
            if (angle > 180F)
            {
                angle -= 360F;
            }
        }
        return Mathf.Clamp(angle, min, max);
    }

    public Camera ignoreCamera;
    private Quaternion originalRotation;
    private float rotationX;
    private float rotationY;



    // Use this for initialization
    void Start()
    {
        originalRotation = transform.rotation;
    }
    private Vector3 startPos = Vector3.zero;

    // Update is called once per frame
    public float fvRate;

    void Update()
    {
        // Input is skipped while timeScale is below 0.01, so a paused game freezes aim.
        if (Time.timeScale >= 0.01)
        {
            float dx = 0;
            {
                ArrayList touches = new ArrayList(Input.touches);
                if (ignoreCamera != null)
                {
                    foreach (Touch touch in Input.touches)
                    {


                        RaycastHit hit;
                        // A touch is removed when its ray from ignoreCamera hits a collider on
                        // that camera's layer within 1000 units, so taps on those objects do not
                        // steer.
                        if (Physics.Raycast(ignoreCamera.ScreenPointToRay(touch.position), out hit, 1000, 1 << ignoreCamera.gameObject.layer))
                        {
                            touches.Remove(touch);

                        }
                    }
                }


                if (touches.Count > 0)
                {
                    // The touch with the smallest screen x among those remaining drives the
                    // camera.
                    Touch minTouch = (Touch)touches[0];
                    foreach (Touch touch in touches)
                    {
                        if (minTouch.position.x > touch.position.x)
                        {
                            minTouch = touch;
                        }

                    }

                    // A different fingerId restarts tracking with a new start position. The same
                    // finger keeps its original start, so the drag offset grows with distance
                    // rather than with per-frame motion.
                    if (currentFPSTouch == null || currentFPSTouch.touch.fingerId != minTouch.fingerId)
                    {
                        currentFPSTouch = new FPSTouch();

                        currentFPSTouch.touch = minTouch;
                        currentFPSTouch.startPosition = minTouch.position;
                        currentFPSTouch.position = minTouch.position;

                    }
                    currentFPSTouch.position = minTouch.position;
                    {
                        if (dx != 0)
                        {
                            Debug.Log("dx:" + minTouch.deltaPosition.x + " " + dx);
                        }
                    }



                }
                else
                {
                    // With no steering touch, tracking resets, so the next touch starts from zero
                    // offset.
                    currentFPSTouch = null;
                }
                if (currentFPSTouch != null)
                {

                    // Holding a finger still at an offset keeps the camera turning, because the
                    // offset is added every frame.
                    Vector2 delta = currentFPSTouch.position - currentFPSTouch.startPosition;

                    // The fvRate factor is (2-f)²(4-f), which gives 16 at fvRate 0 and 3 at fvRate
                    // 1. The step is also scaled by timeScale and deltaTime.
                    rotationX += delta.x * Time.timeScale * Time.deltaTime * 0.3f * mobileTouchFixRate * (2f - fvRate) * (2f - fvRate) * (4f - fvRate);
                    rotationY += delta.y * Time.timeScale * Time.deltaTime * 0.3f * mobileTouchFixRate * (2f - fvRate) * (2f - fvRate) * (4f - fvRate);
                    rotationX = ClampAngle(rotationX, minimumX, maximumX);
                    rotationY = ClampAngle(rotationY, minimumY, maximumY);
                    Quaternion quaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
                    Quaternion quaternion2 = Quaternion.AngleAxis(rotationY, -Vector3.right);



                    // Yaw is applied in world space before the starting rotation, and pitch is
                    // applied after it in local space.
                    transform.rotation = quaternion * originalRotation * quaternion2;




                }

            }

        }
    }


}
