/*
 * Turns this object's rotation from touch drags, like a first-person look camera. Start must run
 * first: it caches the transform, the PlayerPropsManager on the parent, the starting yaw and the
 * user sensitivity that Update reads every frame. Update turns the drag into yaw and pitch
 * offsets. It then eases the rotation toward either a level starting rotation or a rotation aimed
 * at lookAtTarget. It also tells the crosshair when looking starts and stops.
 */
using System.Collections;
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
    /// <summary>
    /// 鼠标敏感度
    /// </summary>
    public float sensitivity = 4f;

    /// <summary>
    /// Start overwrites this with sensitivity; Update multiplies by this value.
    /// </summary>
    public float sensitivityAmt = 4f;



    /// <summary>
    /// Set by OnUpdateSensitivity and multiplied into every frame's turn.
    /// </summary>
    public float userSensitivity = 1f;


    public float maxUserSensitivity = 1f;
    public float minUserSensitivity = 0.3f;
    /// <summary>
    /// 移动最小X范围
    /// </summary>
    public float minimumX = -60F;
    /// <summary>
    /// 移动最大X范围
    /// </summary>
    public float maximumX = 60F;
    /// <summary>
    /// While true, Update zeroes the drag, but the rotation still eases toward the stored offsets.
    /// </summary>
    public bool isInTutorials;
    /// <summary>
    /// Selects target-relative mode in Update; lookAtTarget must then be assigned.
    /// </summary>
    public bool useLookAtTarget;
    /// <summary>
    /// 平滑度
    /// </summary>
    public float smoothSpeed = 0.35f;
    /// <summary>
    /// Touches whose ray from this camera hits a collider on the camera's own layer within 1000
    /// units are ignored for looking.
    /// </summary>
    public Camera ignoreCamera;
    /// <summary>
    /// 锁定朝向
    /// </summary>
    public Transform lookAtTarget;
    /// <summary>
    /// Pitch offset in degrees, accumulated from drags and clamped each frame.
    /// </summary>
    public float rotationY = 0F;

    /// <summary>
    /// 移动最小Y范围
    /// </summary>
    float minimumY = -75F;
    /// <summary>
    /// 移动最大Y范围
    /// </summary>
    float maximumY = 75F;
    /// <summary>
    /// 当前是否进入了移动状态
    /// </summary>
    bool isMovoing = false;

    /// <summary>
    /// Yaw offset in degrees, the counterpart of rotationY.
    /// </summary>
    float rotationX;
    Transform myTransform;
    /// <summary>
    /// Base of free-look mode; Start replaces it with the main camera's yaw only.
    /// </summary>
    Quaternion originalRotation;
    /// <summary>
    /// Tracks the driving finger so the drag is measured from its last stored position.
    /// </summary>
    FPSTouch currentFPSTouch;

    public void OnUpdateSensitivity()
    {
        float t = GameZomSetting.GetInstance().playerConfiguration.sensitivity;
        // Squaring t makes low settings finer, e.g. t = 0.5 gives 0.3 + 0.7 * 0.25 = 0.475.
        userSensitivity = Mathf.Lerp(minUserSensitivity, maxUserSensitivity, t * t);
    }

    /// <summary>
    /// 保持朝向目标在一条水平线上
    /// </summary>
    public void resetRotation()
    {
        // The height difference is zeroed, so this rotation has no pitch and the angle computed
        // below comes out 0.
        Quaternion rotation = Quaternion.LookRotation(new Vector3(lookAtTarget.position.x - transform.position.x, 0, lookAtTarget.position.z - transform.position.z));
        // Turns Unity's pitch (0..360, positive looks down) into signed elevation, e.g. 350 gives
        // 10 and 20 gives -20.
        float angle = 360 - rotation.eulerAngles.x;
        if (angle > 180)
        {
            angle -= 360;
        }
       
        rotationY = ClampAngle(rotationY, minimumY - angle, maximumY - angle);
        var yQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
        var xQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);

        // Yaw is applied about world up before the base rotation and pitch about local right after
        // it; swapping the factors would tilt the axes.
        myTransform.rotation = yQuaternion * rotation * xQuaternion;
    }

    /// <summary>
    /// Wraps to -180..180 and then clamps. C# % keeps the sign, so -370 becomes -10 and 200 becomes
    /// -160; with limits ±75, 100 becomes 75.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        angle = angle % 360;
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

    void Start()
	{
        isPcMove = false;
        // Overrides any inspector yaw limits with ±180.
        minimumX = -180F;
        maximumX = 180F;
        mPlayerPropsManager = gameObject.transform.parent.gameObject.GetComponent<PlayerPropsManager>();
        if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
		myTransform = transform;
		originalRotation = myTransform.localRotation;
		// Keeps only the main camera's yaw, so free look starts level with no pitch or roll.
		Vector3 currentRotation = new Vector3(0, Camera.main.transform.eulerAngles.y, 0);
        originalRotation.eulerAngles = currentRotation;
        Debug.Log("originalRotation:" + originalRotation.eulerAngles.y);
		sensitivityAmt = sensitivity;
        Screen.lockCursor = false;
        OnUpdateSensitivity();
    }

    public void setIsTutorialsFalse()
    {
        isInTutorials = false;
        Screen.lockCursor = false;
    }

    public void setIsTutorialsTrue()
    {
        isInTutorials = true;
        Screen.lockCursor = false;
    }


    float debugX;
    float debugY;
    bool isPcMove;
    Quaternion lastLookAtRatition;
    PlayerPropsManager mPlayerPropsManager;
    void Update()
    {
		// Does nothing while the game is paused.
		if (Time.timeScale < 0.01)
		{
			return;
		}
        if (mPlayerPropsManager.snipUIManager.storyController.isOver)
            return;

        float moveX = 0;
		float moveY = 0;
		//使用触屏操控
        ArrayList tRes = new ArrayList(Input.touches);
		// Touches that land on the ignore camera's layer are removed from the copied list.
		if(ignoreCamera != null)
		{
			foreach (Touch i in Input.touches)
			{
				RaycastHit raycastHit;
				if(Physics.Raycast(ignoreCamera.ScreenPointToRay(i.position), out raycastHit, 1000, 1 << ignoreCamera.gameObject.layer))
				{
					tRes.Remove(i);
				}
			}
		}
		if (tRes.Count > 0)
        {
			//左键
			if (Input.GetMouseButton(0))
			{
				// The touch with the smallest screen x drives the look; on a tie the earlier one
				// wins.
				Touch selectTouch = (Touch)tRes[0];
				foreach (Touch i in tRes)
				{
					if (selectTouch.position.x > i.position.x)
					{
						selectTouch = i;
					}
				}
				float fixX;
                // Step factor from drag speed: under 3 px gives 0.1, under 6 px gives 0.12, and
                // anything faster gives 0.15.
                if (Mathf.Abs(selectTouch.deltaPosition.x) < 2)
                {
					fixX = 0.1f;
                }
                else if (Mathf.Abs(selectTouch.deltaPosition.x) < 3)
                {
                    fixX = 0.1f;
                }
                else if (Mathf.Abs(selectTouch.deltaPosition.x) < 6)
                {
                    fixX = 0.12f;
                }
                else
                {
					fixX = 0.15f;
                }
                float fixY;
                if (Mathf.Abs(selectTouch.deltaPosition.y) < 2)
                {
                    fixY = 0.1f;
                }
                else if (Mathf.Abs(selectTouch.deltaPosition.y) < 3)
                {
                    fixY = 0.1f;
                }
                else if (Mathf.Abs(selectTouch.deltaPosition.y) < 6)
                {
                    fixY = 0.12f;
                }
                else
                {
                    fixY = 0.15f;
                }
                // The larger factor is used on both axes, e.g. a delta of (4, 1) gives 0.12.
                mobileTouchFixRate = fixX > fixY ? fixX : fixY;
                    
				float fixRate = 1;
                debugX = selectTouch.position.x;
                debugY = selectTouch.position.y;
				// A new finger starts a fresh record, so its first frame yields a zero delta and
				// no jump.
				if (currentFPSTouch == null || currentFPSTouch.touch.fingerId != selectTouch.fingerId)
				{
					currentFPSTouch = new FPSTouch();
					currentFPSTouch.touch = selectTouch;
					currentFPSTouch.position = selectTouch.position;
				}
				Vector2 changePos = selectTouch.position - currentFPSTouch.position;
				currentFPSTouch.position = selectTouch.position;
				if(moveX!=0)
				{
					Debug.Log("dx:"+selectTouch.deltaPosition.x+" "+moveX);
				}
				// E.g. a 20 px drag at rate 0.12 gives 20 * 0.12 * 0.5 = 1.2.
				moveX = changePos.x * mobileTouchFixRate * fixRate * 0.5f;
				moveY = changePos.y * mobileTouchFixRate * fixRate * 0.5f;
                preTouchPos = Input.mousePosition;
            }
			else
			{
                // Releasing clears the record so the next press starts fresh.
                currentFPSTouch = null;
			}
		}
        if(isInTutorials)
        {
			moveX = 0;
			moveY = 0;
		}
		Quaternion preQ = myTransform.rotation;
        if (!isInTutorials)
            Screen.lockCursor = false;
        if (Time.timeSinceLevelLoad > 0f && Time.timeScale > 0 && !isPcMove)
        {
            if (useLookAtTarget)
            {
                Quaternion lookAtRatition = Quaternion.LookRotation(new Vector3(lookAtTarget.position.x - transform.position.x, lookAtTarget.position.y - transform.position.y, lookAtTarget.position.z - transform.position.z));
                Quaternion nextRot;
                if (mPlayerPropsManager.continueLerpView)
                {
                    // A forced turn toward the target, e.g. 0.35 * 0.0167 * 2000 ≈ 11.7 degrees
                    // per frame.
                    float speed = smoothSpeed * Time.smoothDeltaTime * 2000;
                    nextRot = Quaternion.RotateTowards(myTransform.rotation, lookAtRatition, speed);
                    // The offsets are taken back from the current view, so drag control resumes
                    // from there without a snap.
                    Quaternion q = Quaternion.FromToRotation(lookAtRatition * Vector3.forward, myTransform.rotation * Vector3.forward);
                    rotationX = q.eulerAngles.y;
                    rotationY = q.eulerAngles.x;
                    // The forced turn ends within 0.01° of the target, unless user behaviour is
                    // locked.
                    if (Quaternion.Angle(lookAtRatition, nextRot) < 0.01f)
                    {

                        if (!mPlayerPropsManager.lockUserBehaviour)
                        {
                            mPlayerPropsManager.continueLerpView = false;
                            Debug.Log("Unlock ");
                        }

                    }
                }
                else
                {
                    // E.g. moveX 1.2 * 4 * 1 * 0.475 ≈ 2.3 degrees of yaw.
                    rotationX += moveX * sensitivityAmt * Time.timeScale * userSensitivity;
                    rotationY += moveY * sensitivityAmt * Time.timeScale * userSensitivity;
                    rotationX = ClampAngle(rotationX, minimumX, maximumX);
                    rotationY = ClampAngle(rotationY, minimumY, maximumY);

                    float angle = 360 - lookAtRatition.eulerAngles.x;
                    if (angle > 180)
                    {
                        angle -= 360;
                    }
                    // Shifts the limits by the target's elevation so the total pitch stays within
                    // ±75 of the horizon, e.g. a target 20° up limits the offset to -95..55.
                    rotationY = ClampAngle(rotationY, minimumY - angle, maximumY - angle);
                    var yQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
                    var xQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);
                    // Dividing by timeScale cancels the scaling in smoothDeltaTime; at 60 fps
                    // about 35% of the gap closes each frame.
                    nextRot = Quaternion.Slerp(myTransform.rotation, yQuaternion * lookAtRatition * xQuaternion, smoothSpeed * Time.smoothDeltaTime * 60 / Time.timeScale);
                }
                myTransform.rotation = nextRot;
            }
            else
            {
                rotationX += moveX * sensitivityAmt * Time.timeScale * userSensitivity;
                rotationY += moveY * sensitivityAmt * Time.timeScale * userSensitivity;

                // Yaw has no limit here; ClampAngle only wraps it.
                rotationX = ClampAngle(rotationX, -360F, 360F);
                rotationY = ClampAngle(rotationY, minimumY, maximumY);
                var yQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
                var xQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, yQuaternion * originalRotation * xQuaternion, smoothSpeed * Time.smoothDeltaTime * 60 / Time.timeScale);
            }

		}
		// StartMove and EndMove fire once, on the change between moving and still, and only while
		// the crosshair is active.
		if (Mathf.Abs(moveX) + Mathf.Abs(moveY) > 0.0003f)
		{
			if (!isMovoing&& mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.activeSelf)
			{
                mPlayerPropsManager.snipUIManager.crossHairManager.StartMove((Mathf.Abs(moveX) + Mathf.Abs(moveY)) * 10);
            }
            isMovoing = true;
        }
		else
		{
			if (isMovoing && mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.activeSelf)
			{
                mPlayerPropsManager.snipUIManager.crossHairManager.EndMove();
			}
            isMovoing = false;
        }

        if (lookAtTarget != null)
            Debug.DrawLine(this.transform.position, lookAtTarget.transform.position);
    }

	/// <summary>
	/// Overwritten on every drag frame; this value holds only until the first drag.
	/// </summary>
	public float mobileTouchFixRate = 0.1f;
	class FPSTouch
	{
		public Touch touch;
		public Vector2 position;
	}
	Vector3 preTouchPos;
}
