/*
 * Trigger that fires when the agent's position projects into the main camera's screen rectangle,
 * in front of the camera, and a ray along the camera's forward direction hits nothing within 1000
 * units, or hits this object or one of its parents. The camera is cached in Init and fetched
 * again lazily if it was missing.
 */
using UnityEngine;

public class InPlayerViewTrigger : BaseTrigger
{
    // When this trigger is attached to an fsm, an instance
    // is created at running, thus storing a unique camera.

    private Camera mainCam;

    public bool CheckIfInPlayerCameraView(Vector3 fsmPosition)
    {
        if (mainCam == null)
        {
            mainCam = Camera.main;
        }

        // We check if the enemy is within the player fov
        if (mainCam != null)
        {
            // Screen coordinates are in pixels, with z as depth. On a 1920x1080 screen a point at
            // (960, 540, 10) passes, while any point with z of zero or below is behind the camera
            // and fails.
            Vector3 screenPoint = mainCam.WorldToScreenPoint(fsmPosition);

            // vector is inside the camera fov
            if (screenPoint.z > 0 && screenPoint.x > 0 &&
                screenPoint.x < Screen.width && screenPoint.y > 0 && screenPoint.y < Screen.height)
            {
                // we now need to raycast to see if the vector is colliding with an object or not
                RaycastHit hitInfo;
                // The ray follows the camera's view direction, not the line toward the agent.
                Ray blockRay = new Ray(mainCam.transform.position, mainCam.transform.forward);

                // check the ray doesn't hit any walls etc
                if (!Physics.Raycast(blockRay, out hitInfo, 1000.0f))
                {
                    return true;
                }

                // Walks from this transform up through its parents and returns true if any of
                // them is the hit transform.
                Transform t1 = this.transform;
                Transform t2 = hitInfo.transform;

                // Check if what we hit raycast with is this object or one of its parent (if it has any).
                for (; t1 != null; t1 = t1.parent)
                {
                    if (t1 == t2)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    // A BaseTrigger instance stores references to the StateMachineBehviour
    // or AIBEhaviors instance it is attached to. Just act on the state accordingly.
    // No need to manage anything.
    protected override bool Evaluate(AIBehaviors fsm)
    {
        return CheckIfInPlayerCameraView(fsm.transform.position);
    }

    // We assert the camera exists.
    protected override void Init()
    {
        mainCam = Camera.main;
        if (mainCam == null) { Debug.LogWarning("No main camera found, 'InPlayerViewTrigger' will not work without a main camera."); }
    }
}
