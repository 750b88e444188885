/*
 * Drives one enemy through a string-keyed finite state machine (idle, walk, attack, hit, freeWalk,
 * die) whose state objects call back into these helpers for distance, facing, animation and
 * damage. Start must run initZombieProps, then initStates, then initZombieHAE. The first finds the
 * player-side environment and story controller, the second builds the machine and picks idle or
 * freeWalk from freeRate, and the third scales hp and fixes maxHp. Damage arrives through
 * OnBodyAttacked, OnHeadAttacked, OnExplode and GotBurned, which lower hp and choose hit or die.
 * Update falls back to idle when there is no target and ticks the machine every frame.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections;
using System.Collections.Generic;

public class FSMZombieAI : MonoBehaviour
{
	public float debugDistance;
	public float debugAngular;
	public int debugInfo;//1 到了 2 远 3 角度ok 4 角度大

	public float speed = 1.5f;
	public float angularSpeed = 360.0f;
	public float attackPoint = 1;
	public float hp = 100;
	public string enemyTag = "Player";

	public float attackRange = 3.0f;
	public float attackReloadTime = 0.5f;
	public float attackPrepareTime = 0.5f;

	public int gold = 10;      		        //僵尸死亡后提供的金币
	public int exp = 2;      	           //僵尸死亡后提供的经验值
	public float m_fDestruktionSpeed = 0.5f;       //消融死亡速度
	public StaticMissionContent.Mission mission;
    public EndlessZombieProfile endlessZombieProfile;

	// what does zombie bound
	public Renderer[] mRenderers = null;

	public GameObject zombieObject;

	// Common parameter
	public NavMeshAgent			agent;  //智能寻路组件
	public NavMeshObstacle	obstacle;
	/// <summary>
	/// Minimum seconds between two hit reactions; damage inside this window still lowers hp but
	/// never forces the hit state.
	/// </summary>
	public float				    freeHitTime			= 1.0f;
	/// <summary>
	/// Fraction of maxHp that must accumulate before body or head damage triggers a hit reaction;
	/// with maxHp 100 and 0.1, more than 10 damage is needed.
	/// </summary>
	public float			    	hitAccumulationRate = 0.1f;

	// Infomation interface
	public IZombieEnvironment		iZombieEnvironment;      //僵尸的周围环境
	public IStoryController			iStoryController;

    /// <summary>
    /// Remaining one-second burn ticks, set to 4 by GotBurned and counted down by calDotDamage.
    /// </summary>
    private int restBurnTime;
	public Animation                                animation;      //unity3d 的动画
	public Transform                                followTarget;   //跟随目标
	public Dictionary<string,FSMBaseState>          states;	        //僵尸的状态队列
	public GameObject   	                            fireObject = null;
	public float				lastHitTime = 0;
	public AudioClip			attackAudio;
	public AudioClip			dieAudio;
	protected ZombieBody		zombieBody;
	protected GameObject		storyGameObject;
	/// <summary>
	/// Damage taken since the last hit reaction; reset only when body or head damage enters the hit
	/// state.
	/// </summary>
	protected float			accumulationDamage = 0;
	protected Shader			shaderDissolve;				// 消溶shader
	private AudioSource 		burnAudioSource;			// 着火的声音
	private float				burnDamagePecSec = 0.0f;			// 每秒中燃烧造成的伤害
	protected FSMStateMachine stateMachine;		            //僵尸的状态机
    /// <summary>
    /// hp after mission or endless scaling, fixed once in initZombieHAE and used as the base for
    /// hit thresholds.
    /// </summary>
    protected float maxHp = 0.0f;
    protected ZombieHead zombieHead;

    protected float m_fTime;

	///FSM动作事件
	public System.Func<Vector3>GetNextFreeWalkPositionDelegate;
	public System.Action<FSMZombieAI> OnGetIntoNotFreeStateDelegate;
	/// <summary>
	/// Backing value for freeRate; write through the property so the not-free callback fires.
	/// </summary>
	public float	_freeRate = 0.0f;
	public enum AttackDirection
	{
		unknow,
		left,
		right
	}

	/// <summary>
	/// Plays the attack sound and, while alive, sends a Damage message to the current target,
	/// choosing the receiver method by side.
	/// </summary>
	public virtual void attackTarget(AttackDirection attackDirection) {
		if(attackAudio != null && GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			// The sound is placed one fifth of the way from the player toward the zombie: with the
			// player at 0 and the zombie at 10 on one axis, it plays at 2.
			AudioSource.PlayClipAtPoint( attackAudio, iZombieEnvironment.position - (iZombieEnvironment.position - transform.position)*1.0f/5.0f);
		}
	 	if(hp>0) {
	   		if(attackDirection == AttackDirection.unknow) {
                GetTargetObject().gameObject.SendMessage("ApplyDamage",
														 new Damage( attackPoint, this));
                
	   		}else if(attackDirection == AttackDirection.left) {
                GetTargetObject().gameObject.SendMessage("ApplyDamageFromLeft",
														 new Damage( attackPoint, this));
	   		}else if(attackDirection == AttackDirection.right) {
                GetTargetObject().gameObject.SendMessage("ApplyDamageFromRight",
														 new Damage( attackPoint, this));
	   		}
	  	}
	}

	public Vector3 bodyPosition ()
	{
		// Midpoint of body and head, used as an aim point; without both parts it falls back to the
		// root position.
		if (zombieBody != null && zombieHead != null) {
			return (zombieBody.transform.position + zombieHead.transform.position) / 2f;
		} else {
			return transform.position;
		}
	}

	/// <summary>
	/// One burn tick per second, decrementing before damaging, so four ticks land at 0, 1, 2 and 3
	/// seconds before restBurnTime reaches 0 and the loop ends.
	/// </summary>
	IEnumerator calDotDamage()
	{
		while(true)
		{
        	restBurnTime--;
        	hp -= burnDamagePecSec;
            // Once hp is gone the flames stop emitting and are removed a second later.
            if (hp <= 0 && fireObject != null)
				{
				  	fireObject.GetComponent<ParticleSystem>().enableEmission = false;
					Destroy(fireObject, 1.0f);
				}
			// Checking the current state keeps a burn kill from re-entering die when another
			// damage path already killed the zombie.
			if(hp <= 0 && stateMachine.currentState != states["die"])
			{
				GameZomSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
				stateMachine.changeToNextState(states["die"]);
				break;
			}
			if(restBurnTime<=0) break;
			yield return new WaitForSeconds(1);
		}
		if (fireObject != null) {
			Destroy (fireObject, 1.0f);
		}
		if (burnAudioSource != null) {
			Destroy (burnAudioSource.gameObject, 2.0f);
		}
	}

	public virtual bool canMeleeAttack() {
        var distance = getDistance();
      
        var targetDir2 = GetTargetObject().transform.position - transform.position;
        targetDir2.y = 0;
        var angle = Quaternion.Angle(Quaternion.LookRotation(targetDir2), transform.rotation);

        return hp > 0 && distance < attackRange;
	}

    public virtual void destroy()
    {
		// Unsubscribing before destruction stops the environment from calling back into a
		// destroyed object.
		iZombieEnvironment.updateZombieTargetHandle -= OnUpdateZombieTarget;
		Destroy(gameObject);
    }

	public virtual void fadeBody(float m_fTime)
	{
		// Drives the dissolve shader's _Amount on every renderer; it has an effect only after
		// OnZombieDie has swapped in the dissolve shader.
		foreach(Renderer rend in mRenderers)
		{
			rend.material.SetFloat("_Amount", m_fTime);
		}
	}

    public AnimationState getAnimation(string animName) {
        // Maps the logical name to the clip name this model actually uses, so states can ask for
        // idle or walk on any model.
        animName = ObjectAnimNameMgr.GetActualAnimName(animation, animName);

        return animation[animName];
    }

    // 动作长度
    public float getAnimationTime(string animName) {
        animName = ObjectAnimNameMgr.GetActualAnimName(animation, animName);

        // Real playback seconds: a 2 second clip at speed 0.5 lasts 4 seconds.
        return animation[animName].length / animation[animName].speed;
    }

    // 与任务对象的距离
	public float getDistance()
    {
        if (GetTargetObject () != null) {
			return Vector3.Distance (zombieObject.transform.position, GetTargetObject ().transform.position);
		} else {
			// A large distance makes every range check fail when nothing is targeted.
			return 100000; // only because no target
		}
    }

    // 与追击对象的距离
	public float getFollowTargetDistance() {
		if(followTarget != null) {
			return Vector3.Distance(zombieObject.transform.position,followTarget.position);
		}else {
			return 100000;
		}
    }

	// 行走速度
	public float getSpeed() {
		// Each call adds a random 0.1 to 0.5, so with speed 1.5 the result lies between 1.6 and
		// 2.0.
		return speed + UnityEngine.Random.Range(0.1f,0.5f);
	}

	public GameObject GetTargetObject()
	{
		// Priority order: a finished story yields no target, then the environment's attract target
		// wins, then the tracked player.
		if (iStoryController != null && iStoryController.currentStoryGameObject != null && iStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie> ().isOver) {
			return null;
		} else if (iStoryController != null && iStoryController.currentStoryGameObject == null && iStoryController.isOver) {
			return null;
		} else if (iZombieEnvironment.zombieAttractTarget != null) {
			return iZombieEnvironment.zombieAttractTarget.gameObject;
		} else if (followTarget != null ) {
			return followTarget.gameObject;
		} else {
			return null;
		}
	}

	public void GotBurned(int damage)
	{
		StopCoroutine("calDotDamage");
    	restBurnTime = 4;
		// Integer division: damage 10 over 4 ticks gives 2 per second.
		burnDamagePecSec = damage / restBurnTime;

		// A new looping burn sound is created only when none exists and the environment allows
		// one.
		if( burnAudioSource != null)
		{
			DestroyImmediate(burnAudioSource.gameObject);
		} else if(iZombieEnvironment.canGetBurnSound()) {
			var go = new GameObject("burnAudioSource");
			go.transform.position = 
				iZombieEnvironment.position + (transform.position - iZombieEnvironment.position) / 2;
			burnAudioSource = go.AddComponent<AudioSource>();
			burnAudioSource.loop = true;
			burnAudioSource.clip = Resources.Load ("audio/burn", typeof(AudioClip)) as AudioClip;
			if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn) {
				burnAudioSource.Play();
			}
		}
		if (fireObject != null) {
			Destroy (fireObject);
		}
		// The flame prefab is parented to the body's first child when there is one, so it moves
		// with that transform, and is placed midway between head and body.
		fireObject = Instantiate (Resources.Load ("Prefabs/buff_fire")) as GameObject;
		Vector3 headPos = zombieHead.transform.position;
		Vector3 bodyPos = zombieBody.transform.position;
		fireObject.transform.localScale = new Vector3 (1, 1, 1);
		if (zombieBody.transform.childCount > 0) {
			fireObject.transform.parent = zombieBody.transform.GetChild (0);
		} else {
			fireObject.transform.parent = zombieBody.transform;
		}
		fireObject.transform.position = Vector3.Lerp (headPos, bodyPos, 0.5f);
        // Started by name so that StopCoroutine with the same string above can stop it; a second
        // burn replaces the first instead of stacking.
        StartCoroutine("calDotDamage");
	}

    public virtual void initStates()
    {
		// Each state receives the machine and this controller; the rest of this class looks states
		// up by these exact keys.
		stateMachine = new FSMStateMachine();	//初始化僵尸的状态机
		//初始化僵尸的状态队列
		states = new Dictionary<string, FSMBaseState>();     
		states["idle"] = new ZombieIdleState(stateMachine,this);
		states["walk"] = new ZombieWalkState(stateMachine,this);
		states["attack"] = new ZombieAttackState(stateMachine, this);
		states["die"] = new ZombieDieState(stateMachine, this);
      states["hit"] = new ZombieHitState(stateMachine, this);
      states["freeWalk"] = new ZombieFreeWalkState(stateMachine, this);

      // isFree reads freeRate, so a zombie given a positive freeRate before Start begins wandering
      // instead of idling.
      if (!isFree)
			stateMachine.changeToNextState(states["idle"]);
		else
			stateMachine.changeToNextState(states["freeWalk"]);
    }

	protected virtual void initZombieHAE()
    {
        // Mission rates take precedence over endless rates; with neither, hp stays unscaled, and
        // maxHp stays zero until this runs.
        if ( mission != null)
        {
            hp *= (float)mission.hp_rate;
            attackPoint *= (float)mission.attack_Rate;
        }
        else if (endlessZombieProfile != null)
        {
			hp *= endlessZombieProfile.hp_rate;
            attackPoint *= endlessZombieProfile.attack_Rate;
        }
        maxHp = hp;
    }

    protected virtual void initZombieProps()
    {
		shaderDissolve =  Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");
		obstacle = gameObject.GetComponent<NavMeshObstacle>();	//NavMesh的障碍组

    	// 加载环境配置
      GameObject playerObject = GameObject.Find("!!!FPS Player Main"); // 玩家对象
      if (playerObject == null)
	    {
        playerObject = GameObject.Find("EndlessSniperController");
        storyGameObject = playerObject.GetComponent<EndlessSniperController>().endlessSniperSFSM.gameObject;
      }

		if (playerObject != null) {
			iZombieEnvironment = playerObject.GetComponent<PlayerPropsManager>();
			if(iZombieEnvironment == null) {
				iZombieEnvironment = playerObject.GetComponent<EndlessSniperController>();
			}
			// These subscriptions are removed in OnZombieDie and destroy.
			iZombieEnvironment.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;
			iZombieEnvironment.updateZombieTargetHandle += OnUpdateZombieTarget;
			if(iZombieEnvironment.canAtmSound()) {
				//播放大气背景音乐
				if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn) {	
					// Integer Random.Range excludes the upper bound, so one of atm1 to atm3 plays;
					// the help cry below plays with a 1 in 5 chance.
					AudioSource.PlayClipAtPoint(Resources.Load("audio/atm" + UnityEngine.Random.Range(1,4), typeof(AudioClip)) as AudioClip,
						iZombieEnvironment.position - (iZombieEnvironment.position - transform.position)*1.0f/5.0f);
				}
				if(UnityEngine.Random.Range(0, 5) == 0) {	//播放僵尸沙哑的声音(求救的声音)
					if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn) {	
						AudioSource.PlayClipAtPoint(Resources.Load("audio/help", typeof(AudioClip)) as AudioClip, iZombieEnvironment.position);
					}
				}
			}
			enemyTag = iZombieEnvironment.enemyTag;
			if(GameObject.Find("StoryController") != null) {
				iStoryController = GameObject.Find("StoryController").GetComponent<StoryController>();
			}else {
				iStoryController = playerObject.GetComponent<EndlessSniperController>();
			}
			if(storyGameObject == null) {
				storyGameObject = iStoryController.currentStoryGameObject;
			}
		}
		// The obstacle stays disabled at start, and the NavMeshAgent moves the zombie instead.
		if (obstacle != null)
			obstacle.enabled = false;

		// 获取zombieObject的动画组件
      if(zombieObject == null)
        zombieObject = gameObject;
      animation = zombieObject.GetComponent<Animation>();
		// Runs after the environment is found, so the shared motion speed replaces the random one.
		resetAnimationSpeed();

		// 获取navmesh组件得
		agent = zombieObject.GetComponent<NavMeshAgent>( );
		if(agent == null)
			agent = zombieObject.AddComponent<NavMeshAgent>( );
		agent.ActivateCurrentOffMeshLink(true);

		//判定寻敌对象
		if(GameObject.FindGameObjectWithTag(enemyTag) != null) {
			// followTarget is the first object carrying the enemy tag taken from the environment.
			followTarget = GameObject.FindGameObjectWithTag(enemyTag).transform;
		}
		zombieHead = GetComponentInChildren<ZombieHead> ();
		zombieBody = GetComponentInChildren<ZombieBody>();
    }

    public virtual bool InMeleeAttackAngular()
    {
        var targetDir2 = GetTargetObject().transform.position - transform.position;
        targetDir2.y = 0;
        // Angle between the current facing and the horizontal direction to the target; under 10
        // degrees counts as facing.
        var angle = Quaternion.Angle(Quaternion.LookRotation(targetDir2), transform.rotation);
		debugAngular = angle;
        if (angle < 10 || angle > 350)
		{
            debugInfo = 3;
            return true;
        }
        else
		{
            debugInfo = 4;
            return false;
        }
    }

    public virtual bool InMeleeAttackRange()
    {
        var distance = getDistance();
		debugDistance = distance;
        // Also stores the distance and code 1 or 2 for inspection in the editor.
        if (hp>0 && distance < attackRange)
		{
            debugInfo = 1;
            return true;
        }
        else
		{
            debugInfo = 2;
            return false;
        }
    }

	public virtual void OnBodyAttacked(float damage) 
	{
		Debug.Log("BBBBBBBBBBBBBBBBBBBBB");
		OnGetDamage(damage);

		//hit目前未区分(按照原来的逻辑，不进行修改)
		if(hp>0) {
			// Both conditions must hold; otherwise the zombie keeps its current state while hp
			// still drops.
			if(Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate) {
				stateMachine.changeToNextState(states["hit"]);
				lastHitTime = Time.time;
				accumulationDamage = 0.0f;
			}
		}else {
			if(stateMachine.currentState != states["die"]) {
				stateMachine.changeToNextState(states["die"]);
			}
		}
	}

    public virtual void OnDestroy() { }

    void OnDrawGizmos() {

    }

	public virtual void OnExplode(float damage) {
		OnGetDamage(damage);
		
		if(hp>0) {
			// Explosions skip the accumulation threshold and only respect the hit cooldown.
			if(Time.time - lastHitTime > freeHitTime) {
				stateMachine.changeToNextState(states["hit"]);
				lastHitTime = Time.time;
			}
		}else {
			if(stateMachine.currentState != states["die"]) {
				stateMachine.changeToNextState(states["die"]);
				// Explosion kills are recorded for the daily task, the same way burn kills are.
				GameZomSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
			}
		}
	}

	public virtual void OnGetDamage(float damage) {
		hp -= damage;
		accumulationDamage+= damage;
      // Any damage ends the free state, which fires OnGetIntoNotFreeStateDelegate through the
      // freeRate setter.
      if (freeRate > 0.0f)
		{
			freeRate = 0.0f;
		}
    }

	public virtual void OnHeadAttacked(float damage) {
			// Headshots deal double damage: 15 damage removes 30 hp.
			OnGetDamage (damage*2);
		if(hp>0) {
			if(Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate) {
				stateMachine.changeToNextState(states["hit"]);
				lastHitTime = Time.time;
				accumulationDamage = 0.0f;
			}

			// A surviving headshot is reported with no bonus; a killing one adds half the gold
			// times goldRate, so gold 10 and rate 2 give 10.
			iStoryController.addHeadShot( 0);

		}else {
			if(stateMachine.currentState != states["die"]) {
				stateMachine.changeToNextState(states["die"]);
				Debug.Log ("LLLLLLLLLL");
				iStoryController.addHeadShot( (int)(0.5f * gold * iStoryController.goldRate()) );
			}
		}
	}

    public void OnUpdateZombieTarget()
    {
    }

	/// <summary>
	/// Called on entering die: it detaches from environment events, awards exp as kills and gold
	/// times goldRate as cash, stops pathing, disables head and body colliders so further shots
	/// miss, and switches renderers to the dissolve shader used by fadeBody.
	/// </summary>
	public virtual void OnZombieDie()
	{
		Debug.Log("OnZombieDie");
		if(iZombieEnvironment != null) {
			iZombieEnvironment.updatezombieMotionSpeedHandle -= resetPlayingAnimationSpeed;
			iZombieEnvironment.updateZombieTargetHandle -= OnUpdateZombieTarget;
		}
		// 死亡音效
		if(dieAudio != null && GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			AudioSource.PlayClipAtPoint( dieAudio, iZombieEnvironment.position - (iZombieEnvironment.position - transform.position)*1.0f/5.0f, 1.0f);
		}

		// 消灭效果
		if (storyGameObject != null)
        {
			storyGameObject.SendMessage("addKills", exp);
			storyGameObject.SendMessage("addCash", (int)(gold * iStoryController.goldRate()) );
		}

		if (agent != null)
			agent.enabled = false;

		if(zombieHead != null) {
			var headCollider = zombieHead.gameObject.GetComponent< Collider >( );
			if (headCollider != null)
				headCollider.enabled = false;
		}
		
		if(zombieBody != null) {
			var bodyCollider = zombieBody.gameObject.GetComponent< Collider >( );
			if (bodyCollider != null)
				bodyCollider.enabled = false;
		}
		
		foreach(Renderer rend in mRenderers)
		{
			rend.material.shader = shaderDissolve;
			rend.material.SetTexture("_DissolveSrc", Resources.Load("Shaders/Clouds") as Texture);
		}
	}

	public void playAnimation(string animName) {
		animName = ObjectAnimNameMgr.GetActualAnimName(animation,animName);

		// CrossFade blends from the current clip, while PlayAnimationNow below switches instantly.
		animation.CrossFade(animName);
	}

	// 播放动画不要延迟
	public void PlayAnimationNow(string animName)
	{
		animName = ObjectAnimNameMgr.GetActualAnimName(animation,animName);
		
		animation.Play(animName);
	}

	public void playAnimationWithClipRate(string animName, float rate) {
		animName = ObjectAnimNameMgr.GetActualAnimName(animation,animName);

		// Starts the clip at a fraction of its length, so 0.5 begins mid-clip.
		animation[animName].normalizedTime = rate;
		animation.CrossFade(animName);
	}

	protected virtual void resetAnimationSpeed() {
		// A random 0.5 to 1.5 per zombie, replaced by the environment's shared speed when one
		// exists; idle then runs at 0.6 of that, so 1.2 gives idle 0.72.
		float randomValue =  1 +  UnityEngine.Random.Range(-0.5f, 0.5f);
		if(iZombieEnvironment != null) {
			randomValue = iZombieEnvironment.zombieMotionSpeed;
		}
		Debug.Log("rate:" + randomValue);
		foreach (AnimationState state in animation) {
			state.speed = 1.0f * randomValue;
		}
		string idleAnimName = ObjectAnimNameMgr.GetActualAnimName(animation,"idle");
		animation [idleAnimName].speed = 0.6f * randomValue;
	}

	/// <summary>
	/// Handler for the environment's motion speed event; it reapplies speeds to every clip.
	/// </summary>
	public void resetPlayingAnimationSpeed() {
		resetAnimationSpeed();
	}

	void Start () 
    {
		//初始化死尸属性
    	initZombieProps();
      //初始化状态机
    	initStates();
      //初始化生命属性
    	initZombieHAE();
	}

	void Update() 
	{
		// Nothing runs in the first second after level load.
		if(Time.timeSinceLevelLoad > 1.0f)
		{
		    // 如果没有目标，并且不在空闲状态也不再死亡状态， 自己进入空闲状态
		    if(GetTargetObject() == null && stateMachine.currentState != states["idle"] && stateMachine.currentState != states["die"]) {
				stateMachine.changeToNextState(states["idle"]);		    }
		    // 更新状态机
			stateMachine.FSMUpdate();

            if (freeRate > 0.0f)
	            freeRate -= Time.deltaTime;

		    // Integer Range(1,100) yields 1 to 99 and only 1 passes, about a 1 in 99 chance per
		    // frame of a moan.
		    if(UnityEngine.Random.Range(1, 100) < 2f && hp>0 && iZombieEnvironment.canAtmSound() && GameZomSetting.GetInstance().playerConfiguration.isSoundOn) {	//播放僵尸沙哑的声音
				AudioSource.PlayClipAtPoint (Resources.Load ("audio/atm" + UnityEngine.Random.Range (1, 4), typeof(AudioClip)) as AudioClip, iZombieEnvironment.position - (iZombieEnvironment.position - transform.position)*1.0f/5.0f);			
			}
		}
	}

	/// <summary>
	/// The setter notifies OnGetIntoNotFreeStateDelegate only on the change from positive to zero
	/// or below, whether caused by the Update countdown or by damage.
	/// </summary>
	public float freeRate
	{
		get { return _freeRate; }
		set
		{
			float oldValue = _freeRate;
			_freeRate = value;
			if (_freeRate <= 0.0f && oldValue > 0.0f && OnGetIntoNotFreeStateDelegate != null)
			{
				OnGetIntoNotFreeStateDelegate(this);
			}
		}
	}

	public bool isFree
	{
		get { return freeRate > 0.0f; }
	}

	public bool isLive
	{
		get { return hp > 0; }
	}
}
