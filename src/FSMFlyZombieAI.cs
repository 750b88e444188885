/*
 * Sets up a flying zombie: five states share one machine and start idle, it listens for the
 * environment's motion-speed and target-change events, and it aims at the target plus a small
 * random offset. A target change returns it to idle with a new offset, and death unsubscribes,
 * reports kills and cash, and starts a dissolve.
 */
using UnityEngine;
using UnityEngine.AI;

public class FSMFlyZombieAI : FSMZombieAI {
	/// <summary>
	/// A random offset of up to 0.5 in x and y, built in the target's local frame and rotated into
	/// world space.
	/// </summary>
	public Vector3 attackPositionOffset;
	public Vector3 target;
	//直线飞行的距离
	public float straightFlyDistance = 2.0F;



	public override void initStates() {
		stateMachine = new FSMStateMachine();

		states = new System.Collections.Generic.Dictionary<string, FSMBaseState> ();
		states ["idle"] = new ZombieIdleState (stateMachine, this);
		// The fly state is stored under the "walk" key, so any switch to "walk" makes this zombie
		// fly.
		states ["walk"] = new ZombieFlyState (stateMachine, this);
		states ["attack"] = new ZombieAttackState (stateMachine, this);
		states ["die"] = new ZombieDieState (stateMachine, this);
		states ["hit"] = new ZombieHitState (stateMachine, this);

		(states ["attack"] as ZombieAttackState).animName = "attack";

		stateMachine.changeToNextState (states ["idle"]);
	}

	protected override void initZombieProps() {
		shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");
		obstacle = gameObject.GetComponent<NavMeshObstacle>();

		GameObject objPlayer = GameObject.Find ("!!!FPS Player Main");
		if (objPlayer == null) {
			objPlayer =  GameObject.Find("EndlessSniperController");
			storyGameObject = objPlayer.GetComponent<EndlessSniperController> ().endlessSniperSFSM.gameObject;
		}

		if (objPlayer != null) {
			iZombieEnvironment = objPlayer.GetComponent<PlayerPropsManager> ();
			if (iZombieEnvironment == null) {
				iZombieEnvironment = objPlayer.GetComponent<EndlessSniperController> ();
			}

			// Both handlers are removed again in OnZombieDie, so a dead zombie gets no more speed
			// or target callbacks.
			iZombieEnvironment.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;
			iZombieEnvironment.updateZombieTargetHandle += OnUpdateZombieTarget;
		
			enemyTag = iZombieEnvironment.enemyTag;
			iStoryController = GameObject.Find ("StoryController") != null ? GameObject.Find ("StoryController").GetComponent<StoryController> () : (IStoryController)objPlayer.GetComponent<EndlessSniperController> ();
			// A story controller's current story object, when there is one, replaces the one taken
			// from the endless controller.
			if (iStoryController.currentStoryGameObject != null) storyGameObject = iStoryController.currentStoryGameObject;
		}

		int level = GameZomSetting.GetInstance ().playerConfiguration.GetLevel ();

		if (zombieObject == null) {
			//不传这个参数就拿自身做对象
			zombieObject = gameObject;
		}
		Debug.Log ("init zombieObject:" + zombieObject + " " + gameObject);
		animation = zombieObject.GetComponent<Animation> ();
		resetAnimationSpeed ();

		followTarget = GameObject.FindGameObjectWithTag (enemyTag).transform;

		zombieHead = GetComponentInChildren<ZombieHead> ();
		zombieBody = GetComponentInChildren<ZombieBody> ();

		initZombieTarget ();

		// Adds 0.5 to 1.5 seconds; for example, a base of 2 becomes 2.5 to 3.5, so zombies spawned
		// together do not attack in step.
		attackReloadTime += UnityEngine.Random.Range (0.5F, 1.5F);

		// With an attract target set and the zombie at or beyond attack range, it turns almost at
		// once.
		if (isZombieAttractTarget()) {
			angularSpeed = 1000.0F;
		}
	}

	public void initZombieTarget(){
		target = GetTargetObject().transform.position;
		float x = UnityEngine.Random.Range (-0.5F, 0.5F);
		float y = UnityEngine.Random.Range (-0.5F, 0.5F);
		attackPositionOffset = new Vector3 (x, y, 0.0F);

		//转化一下方向
		attackPositionOffset = GetTargetObject().transform.rotation * attackPositionOffset;
	}

	private bool isZombieAttractTarget(){
		return iZombieEnvironment.zombieAttractTarget != null && getFollowTargetDistance () >= attackRange;
	}

	/// <summary>
	/// Raises the update zombie target event.
	/// 接受来自PlayerPropsManager传来的消息，用于更改攻击目标 : 需要用来更改为石头 或者 人类
	/// </summary>
	public void OnUpdateZombieTarget() {
		if (gameObject != null) {
			// Leaves the current state before the target and offset are replaced below, using the
			// same steps as initZombieTarget.
			stateMachine.changeToNextState (states ["idle"]);
		}

		target = GetTargetObject().transform.position;
		float x = UnityEngine.Random.Range (-0.5F, 0.5F);
		float y = UnityEngine.Random.Range (-0.5F, 0.5F);
		attackPositionOffset = new Vector3 (x, y, 0.0F);

		//转化一下方向
		attackPositionOffset = GetTargetObject().transform.rotation * attackPositionOffset;
		// Turning is made near instant after every target change, not only when an attract target
		// is set.
		angularSpeed = 1000.0F;
	}

	public override void OnZombieDie () {
		if (iZombieEnvironment != null) {
			//如果没有被删除才会移除消息监听
			iZombieEnvironment.updatezombieMotionSpeedHandle -= resetPlayingAnimationSpeed;
			iZombieEnvironment.updateZombieTargetHandle -= OnUpdateZombieTarget;
		}

		if (dieAudio != null && GameZomSetting.GetInstance ().playerConfiguration.isSoundOn) {
			AudioSource.PlayClipAtPoint (dieAudio, transform.position);
		}

		storyGameObject.SendMessage ("addKills", exp);
		// Cash is gold scaled by the story controller's rate; for example, gold 10 at rate 2 sends
		// 20.
		storyGameObject.SendMessage ("addCash", (int)(gold * iStoryController.goldRate ()));

		foreach (Renderer render in mRenderers) {
			render.material.shader = shaderDissolve;
			render.material.SetTexture ("_DissolveSrc", Resources.Load ("Shaders/Clouds") as Texture);
		}

		//避免碰撞导致的位置改变，比如被子弹击飞
		Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
		if (rigidbody == null) {
			rigidbody = gameObject.AddComponent<Rigidbody>();
		}
		rigidbody.freezeRotation = true;
	}

	protected override void resetAnimationSpeed() {
		float rate = 1;
		if (iZombieEnvironment != null) {
			rate = iZombieEnvironment.zombieMotionSpeed;
		}
		foreach (AnimationState state in animation) {
			// Every clip runs at the environment's zombie speed, so 1.5 plays all animations half
			// again as fast; without an environment the rate stays 1.
			state.speed = 1.0f * rate;
		}
	}
}
