/*
 * Drives a rigidbody first-person player on each physics step. Key bindings read from FPSPlayer
 * become smoothed axis inputs, which running, zoom, crouch, backward and strafe factors scale into
 * a target velocity that follows the camera's yaw. Ground, air and climb phases are tracked across
 * steps through shared flags such as falling, jumping, airTime and landStartTime, which gate
 * jumping and trigger landing sounds and camera animations. Crouching shrinks the CapsuleCollider
 * and midPos over time, and climbing replaces gravity with a vertical speed driven by look pitch.
 * OnMoveStart and OnMoveEnd let outside code force forward sprinting, and Start caches the
 * transform that FixedUpdate reads.
 */
using UnityEngine;

		
public class FPSRigidBodyWalker : MonoBehaviour {

	private float speedAmtX = 1.0f;
	private float speed = 6.0f;
	
	public float runSpeed = 9.0f;
	public float walkSpeed = 4.0f;
	public float jumpSpeed = 3.0f;
	public float backwardSpeedPercentage = 0.6f; 
	public float crouchSpeedPercentage = 0.55f;
	public float strafeSpeedPercentage = 0.8f;
	public float zoomSpeedPercentage = 0.6f;
	public GameObject BoxCollider; 
	public int gravity = 15; 
	public int slopeLimit = 40; 
	
	public GameObject CameraObj;
	public float inputXSmoothed = 0; 
	public float inputYSmoothed = 0; 
	
	public int inputX; 
	public int inputY;
	
	public bool zoomSpeed = false;
	public bool grounded = false;
	
	
	/// <summary>
	/// True until the step that stops running; that step records sprintStopTime once and clears
	/// this, and running again sets it back.
	/// </summary>
	private bool sprintStopState = true;
	
	public Transform initialParent;				

		
	public Vector3 velocity = Vector3.zero; 
	
	public float airTime = 0;	
	public float fallingDistance = 0; 
	public float fallingDamageThreshold = 5.5f; 
	
	/// <summary>
	/// Re-armed only after the jump key is released past the anti-bunny-hop window, so holding the
	/// key cannot chain jumps.
	/// </summary>
	private bool jumpBtn = true; 
	
	public bool climbing = false;
	
	public float climbSpeed = 4.0f; 
	public float climbSpeedAmt = 4.0f; 
	
	public bool jumping = false; 
	public float landStartTime = 0; 
	
	/// <summary>
	/// Seconds after landing before a new jump may start or the jump key can re-arm.
	/// </summary>
	public float antiBunnyHopFactor = 0.35f; 

	public bool sprintActive = false;
	public bool cancelSprint = false;
	public float sprintStopTime = 0;
	
	public bool canRun = true;
	
	public bool crouched = false; 
	private bool crouchHit = false; 
	private CapsuleCollider capsule;
	
	/// <summary>
	/// Eases between 0.9 standing and 0.45 crouched; any value below 0.9 keeps the crouch speed
	/// factor shrinking.
	/// </summary>
	public float midPos = 0.9f; 

	private float zoomSpeedAmt = 1.0f;
	
	private float speedAmtY = 1.0f;
	
	private Vector3 moveDirection = Vector3.zero;
	
	private bool parentState = false;
	
	public AudioClip landfx;
	public AudioClip jumpfx;
	
	private bool jumpfxstate = true;
	
	/// <summary>
	/// Largest per-axis horizontal velocity change allowed in one step.
	/// </summary>
	private int maxVelocityChange = 5; 
	
	private float crouchSpeedAmt = 1.0f;
	
	private float fallStartLevel = 0.0f;
	
	private bool sprintBtnState = false;
	private bool crouchState = false;
	private bool airTimeState = false;
	
	public LayerMask clipMask; 
	private float jumpTimer = 0; 
	
	private bool falling = false;
	
	/// <summary>
	/// Set by the downward ray when the surface is steeper than slopeLimit; movement is blocked
	/// only when this and capsuleTooSteep are both set.
	/// </summary>
	private bool rayTooSteep = false; 
	private float limitStrafeSpeed; 

	private bool capsuleTooSteep = false;

	private Transform myTransform; 
	
	public bool isSprinting = false;

	ObjectAnimName cameraAnim;
	void Awake( ){
		this.GetComponent<Rigidbody>().freezeRotation = true;
		this.GetComponent<Rigidbody>().useGravity = true;
		capsule = this.GetComponent<CapsuleCollider>();
        cameraAnim = ObjectAnimNameMgr.GetInstance().CreateObjectAnim("camera");
	}
	
	void FixedUpdate( ){
		RaycastHit hit;
        SmoothMouseLook look = CameraObj.GetComponent<SmoothMouseLook>();
        FPSPlayer player = this.GetComponent<FPSPlayer>();
        Vector3 topOfTheCapsule;

		topOfTheCapsule = myTransform.position + (Vector3.up * capsule.height / 2f);
		
		velocity = this.GetComponent<Rigidbody>().velocity;
		
		// isSprinting counts as forward pressed, and holding both forward and back cancels to 0.
		if(Input.GetKey(player.moveForward)||isSprinting){
			inputY = 1;
		}
		
		if(Input.GetKey(player.moveBack)){
			inputY = -1;
		}
		
		if(!Input.GetKey(player.moveBack) && !Input.GetKey(player.moveForward) && !isSprinting){
			inputY = 0;
		}
		
		if(Input.GetKey(player.moveBack) && Input.GetKey(player.moveForward)){
			inputY = 0;
		}
				
		if(Input.GetKey(player.strafeLeft)){
			inputX = -1;
		}
		
		if(Input.GetKey(player.strafeRight)){
			inputX = 1;
		}
		
		if(!Input.GetKey(player.strafeLeft) && !Input.GetKey(player.strafeRight)){
			inputX = 0;
		}
				
		if(Input.GetKey(player.strafeLeft) && Input.GetKey(player.strafeRight)){
			inputX = 0;
		}
		
		// Eases the smoothed axes toward the raw -1/0/1 values; with a 0.02 s step each call
		// closes 12% of the remaining gap.
		inputXSmoothed = Mathf.Lerp(inputXSmoothed, inputX, Time.deltaTime * 6);
		inputYSmoothed = Mathf.Lerp(inputYSmoothed, inputY, Time.deltaTime * 6);
		
		if(grounded){
			airTimeState = true;
			if(falling){
				fallingDistance = 0.0f; 
				landStartTime = Time.time; 
				falling = false; 
				// Landing effects play here only for falls of over 2 units that were not jumps;
				// jump landings are handled further down.
				if(fallStartLevel - myTransform.position.y > 2.0f && !jumping){
                 
                   string land = cameraAnim.GetLand();   
                  if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                    {
                       AudioSource.PlayClipAtPoint(landfx, Camera.main.transform.position);
                   }
                   // Rewinding first restarts the clip if an earlier landing animation is still
                   // playing.
                   if (Camera.main.GetComponent<Animation>().IsPlaying(land))
                       Camera.main.GetComponent<Animation>().Rewind(land);
					Camera.main.GetComponent<Animation>().CrossFade(land, 0.35f, PlayMode.StopAll);
                  
				}
			}
			// Firing, reloading or zooming while sprint is held, firing while zoomed, or climbing,
			// marks the sprint as cancelled unless isSprinting forces it.
			if(sprintActive && Input.GetKey(player.fire) || sprintActive && Input.GetKey(player.reload) || sprintActive && Input.GetKey(player.zoom) || player.zoomed && Input.GetKey(player.fire) || climbing){
				if(!isSprinting)
					cancelSprint = true;
			}
			// The cancel lasts until the sprint key is released and zoom is not held.
			if(!sprintActive && cancelSprint && !Input.GetKey(player.zoom)){
				cancelSprint = false;
			}
			
			// Because || binds last, isSprinting alone enables running; otherwise it needs forward
			// or back input, sprint held, standing, and no cancel (or a cancel while zoomed).
			// Running also drops zoom.
			if(inputY != 0 && sprintActive && !crouched && ((!cancelSprint || (cancelSprint && player.zoomed)) && grounded)||isSprinting){
				canRun = true;
				player.zoomed = false; 
				sprintStopState = true; 
			}else{
				if(sprintStopState){
					sprintStopTime = Time.time; 
					sprintStopState = false;
				}
				canRun = false;
			}
			
			// Speed ramps instead of jumping: from walkSpeed 4 to runSpeed 9 at 12 per second
			// takes about 0.42 s, and the drop back at 16 per second takes about 0.31 s.
			if(canRun){
				if(speed < runSpeed)
					speed += (12 * Time.deltaTime);
			}else{
				if(speed > walkSpeed)
					speed -= (16 * Time.deltaTime);
			}
			
			// Each factor below moves at 1 per second between 1 and its percentage. For example,
			// walking backward slides speedAmtY from 1 to 0.6 over 0.4 s.
			if(zoomSpeed){
				if(zoomSpeedAmt > zoomSpeedPercentage){
					zoomSpeedAmt -= Time.deltaTime;
				}
			}else{
				if(zoomSpeedAmt < 1){
					zoomSpeedAmt += Time.deltaTime;
				}
			}
			
			if(crouched || midPos < 0.9f){
				if(crouchSpeedAmt > crouchSpeedPercentage){
					crouchSpeedAmt -= Time.deltaTime;
				}
			}else{
				if(crouchSpeedAmt < 1)
					crouchSpeedAmt += Time.deltaTime;
			}
			
			if(inputY >= 0){
				if(speedAmtY < 1){
					speedAmtY += Time.deltaTime;
				}
			}else{
				if(speedAmtY > backwardSpeedPercentage){
					speedAmtY -= Time.deltaTime;
				}
			}
			
			// Purely sideways movement gets the strafe factor; any forward or back input restores
			// it to 1.
			if(inputX == 0 || inputY != 0)
			{
				if(speedAmtX < 1){
					speedAmtX += Time.deltaTime; 
				}
			}else{
				if(speedAmtX > strafeSpeedPercentage){
					speedAmtX -= Time.deltaTime;
				}
			}
			
			
			// jumping clears on the first grounded step. Landing effects play, and the key is
			// disarmed until released, only if the jump began over 0.25 s ago.
			if(jumping){
				if(jumpTimer + 0.25f < Time.time){
					
                    string land = cameraAnim.GetLand();
                    if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                    {
                        AudioSource.PlayClipAtPoint(landfx, Camera.main.transform.position);
                    }
                    if (Camera.main.GetComponent<Animation>().IsPlaying(land))
                        Camera.main.GetComponent<Animation>().Rewind(land);
                    Camera.main.GetComponent<Animation>().CrossFade(land, 0.35f, PlayMode.StopAll);

                    jumpfxstate = true;
					
				}
				jumping = false;
				if(jumpTimer + 0.25f < Time.time){
					jumpBtn = false;
				}
			}
			
			
			// A jump needs the key, no zoom, an armed key, standing, the anti-bunny-hop delay
			// since landStartTime, a ray slope within slopeLimit, and no jump in progress.
			if(Input.GetKey(player.jump) && !player.zoomed && jumpBtn && !crouched && landStartTime + antiBunnyHopFactor < Time.time && !rayTooSteep && !jumping){
				jumping = true;
				jumpTimer = Time.time;
				this.GetComponent<Rigidbody>().velocity = new Vector3(velocity.x, jumpSpeed, velocity.z);
			}
			
			if(!Input.GetKey(player.jump) && landStartTime + antiBunnyHopFactor < Time.time){
				jumpBtn = true;
			}
			
			// Crouching shrinks midPos to 0.45 and the capsule to 1.25 at 5 per second. Standing
			// restores 0.9 and 2.0 at the slower 2.25 per second, and pauses while jump is held.
			if(Time.timeSinceLevelLoad > 0.5f){	
				if(crouched){
					if(midPos > 0.45f){
						midPos -= 5.0f * Time.deltaTime;
					}
	
					if(capsule.height > 1.25f){
						capsule.height -= 5.0f * Time.deltaTime;
					}
				}else{
					if(!Input.GetKey(player.jump)){
						if(midPos < 0.9f){
							midPos += 2.25f * Time.deltaTime;
						}
						
						if(capsule.height < 2.0f){
							capsule.height += 2.25f * Time.deltaTime;
						}
					}
				}
			}
			
		}else{
			// airTime records the first airborne step, so movement stays allowed for 0.3 s after
			// leaving the ground.
			if(airTimeState){
				airTime = Time.time; 
				airTimeState = false;
			}
			
			fallingDistance = fallStartLevel - myTransform.position.y;
			
			// The first airborne step records the start height for fall distance and plays the
			// jump sound once per jump.
			if(!falling){
				falling = true; 
				fallStartLevel = myTransform.position.y; 
				if(jumping){
					if(jumpfxstate){
						if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                        {
							AudioSource.PlayClipAtPoint(jumpfx, Camera.main.transform.position);
						}
						jumpfxstate = false;	
					}
				}
			}
		}
	
		
		
		if(climbing){
			if(inputY > 0){
				// Climb speed follows look pitch: rotationY 24 gives 1 + 4 * 0.5 = 3, 60 gives 6
				// clamped to 4, and -48 gives -3, so looking down descends.
				climbSpeedAmt = 1.0f + (climbSpeed * (look.rotationY / 48)); 
				climbSpeedAmt = Mathf.Clamp(climbSpeedAmt, -climbSpeed, climbSpeed);
				this.GetComponent<Rigidbody>().velocity = new Vector3(velocity.x, climbSpeedAmt, velocity.z);
			}else{
				this.GetComponent<Rigidbody>().velocity = new Vector3(velocity.x, 0, velocity.z);
			}	
		}
		
		// Only a hit within 2.6 units on clipMask updates rayTooSteep; with no hit it keeps its
		// last value.
		if(Physics.Raycast(myTransform.position, -this.transform.up, out hit, 2.6f, clipMask.value)){
			if((Vector3.Angle(hit.normal, Vector3.up) > slopeLimit)){ 
				rayTooSteep = true;
			}else{
				rayTooSteep = false;
			}
		}
				
		// Diagonal input is scaled by about 1/sqrt(2), so its combined length stays near 1.
		limitStrafeSpeed = inputX != 0 && inputY != 0 ? 0.7071f : 1.0f;
		
		// The body takes only the camera's yaw, so movement directions follow where the player
		// looks horizontally.
		myTransform.localEulerAngles = new Vector3(0, CameraObj.transform.localEulerAngles.y, 0);
		myTransform.eulerAngles = new Vector3(0, CameraObj.transform.eulerAngles.y, 0);
		
		// Movement is computed while grounded, climbing, or within 0.3 s of leaving the ground,
		// and only while alive and not restarting.
		if((grounded || climbing || (airTime + 0.3f > Time.time)) && player.hitPoints > 0 && !player.restarting){
			if(!capsuleTooSteep || (capsuleTooSteep && !rayTooSteep)){
				moveDirection = new Vector3(inputXSmoothed * limitStrafeSpeed, 0, inputYSmoothed * limitStrafeSpeed);
				moveDirection = myTransform.TransformDirection(moveDirection);
				// Example: walking backward at speed 4, with the other factors at 1, gives 4 * 0.6
				// = 2.4 once speedAmtY settles.
				moveDirection = moveDirection * speed * speedAmtX * speedAmtY * crouchSpeedAmt * zoomSpeedAmt;
				
				// The change toward the target velocity is clamped to ±5 on each horizontal axis.
				// Its vertical part is climbSpeedAmt when climbing forward, otherwise 0.
				Vector3 velocityChange = moveDirection - velocity; 
				velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
				velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);

				
				if(climbing && inputY > 0){
					velocityChange.y = climbSpeedAmt; 
				}else{
					velocityChange.y = 0;
				}
				this.GetComponent<Rigidbody>().AddForce(velocityChange, ForceMode.VelocityChange);
			}
		}else{
			// Dead or restarting players are stopped outright.
			if(player.hitPoints <= 0 || player.restarting){
				this.GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
		}
		
		// Gravity is off while climbing so the vertical speed set above is not pulled down.
		if(!climbing){
			this.GetComponent<Rigidbody>().useGravity = true;
		}else{
			this.GetComponent<Rigidbody>().useGravity = false;
		}
		
		grounded = false;
	}
	
	void OnCollisionEnter(Collision col) {
	}
	
	void OnCollisionExit(Collision col) {
	}
	
	void OnCollisionStay(Collision col) {
		TrackCollision(col);
	}

	/// <summary>
	/// Clears isSprinting, so forward input and running fall back to the keys.
	/// </summary>
	public void OnMoveEnd()
	{
		isSprinting = false;
	}

	/// <summary>
	/// Forces forward input and running in FixedUpdate until OnMoveEnd.
	/// </summary>
	public void OnMoveStart()
	{
		isSprinting = true;
		Debug.Log (" OnMoveStart");
		
	}

	/// <summary>
	/// The four percentage factors multiply speed directly, so they are clamped to 0..1.
	/// </summary>
	void Start(){
		myTransform = transform;
		initialParent = myTransform.parent;
		
		backwardSpeedPercentage = Mathf.Clamp01(backwardSpeedPercentage);
		crouchSpeedPercentage = Mathf.Clamp01(crouchSpeedPercentage);
		strafeSpeedPercentage = Mathf.Clamp01(strafeSpeedPercentage);
		zoomSpeedPercentage = Mathf.Clamp01(zoomSpeedPercentage);
	}
	
	/// <summary>
	/// Only contacts below the capsule's bottom plus one radius count as footing. The first such
	/// contact on a PhysicsObject-tagged collider whose normal is within 70° of up parents the
	/// player to it, once. capsuleTooSteep takes the slope result of the last low contact.
	/// </summary>
	void TrackCollision(Collision col){
		Bounds bounds = capsule.bounds; 
		Vector3 min = bounds.min;
		float checkHeight = min.y + capsule.radius; 
		
		foreach(ContactPoint point in col.contacts){
			if(point.point.y < checkHeight){
				grounded = true;
				if(!parentState && col.gameObject.tag == "PhysicsObject"){
					if(Vector3.Angle(point.normal, Vector3.up) < 70){
						myTransform.parent = col.transform; 
						parentState = true; 
					}
				}
				if(Vector3.Angle(point.normal, Vector3.up) > slopeLimit){
					capsuleTooSteep = true; 
				}else{
					capsuleTooSteep = false; 
				}
			}	
		}
	}
}
