/*
 * A boss zombie that extends FSMZombieAI with two attack modes: a melee hit sent to the target
 * through ApplyDamage, or a thrown copy of throwObject pushed toward the target by a force. It
 * starts in throw mode with rangeAttackRange and turns to melee at 90% of maxHp. Each damage
 * handler applies the damage, moves to die on death, then calls checkBossState. That method
 * compares hp with the value saved on the previous call, so a phase change fires only on the hit
 * that crosses 90% or 60% of maxHp.
 * Footsteps shake the camera according to distance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FSMBossAI : FSMZombieAI
{
    public Transform throwTransform;
    public GameObject throwObject;

    public float meleeAttackRange = 3.0f;   // 近战 范围
    public float rangeAttackRange = 10.0f;     // 投掷 范围

    private GameObject cameraObject;
    private bool isMeleeAttack;
    /// <summary>
    /// hp as of the previous checkBossState call, used to detect threshold crossings.
    /// </summary>
    private float lastCheckedHp;

    #region methods
    public override void attackTarget(AttackDirection attackDirection)
    {
        // Dead bosses never attack.
        if(hp > 0)
        {
            if(isMeleeAttack)
            {
                if (attackAudio != null && GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                {
                    AudioSource.PlayClipAtPoint(attackAudio, transform.position);
                }
                GetTargetObject().gameObject.SendMessage("ApplyDamage", new Damage(attackPoint, this));
            }
            else
            {
                 if(throwObject != null)
                {
                    // The spawned copy is activated and given a fresh Rigidbody.
                    GameObject thrownObject = Instantiate(throwObject, throwTransform.position,Quaternion.identity) as GameObject;
                    thrownObject.SetActive(true);
                    Rigidbody rigidbody = thrownObject.AddComponent<Rigidbody>();
                    Vector3 thrownPos = thrownObject.transform.position;
                    // Aim point is the target's position raised 0.7 and jittered by up to 0.25
                    // horizontally.
                    Vector3 targetPos = GetTargetObject().transform.position + new Vector3(UnityEngine.Random.Range(-0.25f, 0.25f), 0.7f, UnityEngine.Random.Range(-0.25f, 0.25f));
                    Vector3 initialVelocity;
                    const float timeToTarget = 0.5f;

                    // Offsets run from the target to the thrower, so the negations point the force
                    // at the target. Example: thrower at (0,3,0) and aim at (4,1.7,0) give xo -4
                    // and yo 1.3, so the force is (800, 250 - 260 = -10, 0).
                    float xo = thrownPos.x - targetPos.x;
                    float yo = thrownPos.y - targetPos.y;
                    float zo = thrownPos.z - targetPos.z;

                    float vo1 = -100 * xo / timeToTarget;
                    float vo3 = -100 * zo / timeToTarget;
                    float vo2 = 500 * timeToTarget - 100 * yo / timeToTarget;

                    initialVelocity.x = vo1;
                    initialVelocity.y = vo2;
                    initialVelocity.z = vo3;

                    rigidbody.GetComponent<Rigidbody>().AddForceAtPosition(initialVelocity, thrownPos);
                }
            }
        }        
    }

    void checkBossState()
    {
        // Fires once per crossing: with maxHp 1000, a hit taking hp from 920 to 880 triggers, and
        // the next hit sees lastCheckedHp 880 and does not. The hp > 0 checks stop the killing
        // blow from changing phase.
        if(hp > 0 && lastCheckedHp > 0 && hp < maxHp * 0.9f && lastCheckedHp > maxHp * 0.9f)
        {
            attackRange = meleeAttackRange;
            isMeleeAttack = true;

            // Later lookups of "attack" get the left-right melee state; the roar is entered first.
            states["attack"] = new ZombieAttackLeftRightState(stateMachine, this);
            
            // roar
            stateMachine.changeToNextState(states["roar"]);

            if (dieAudio != null && GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                AudioSource.PlayClipAtPoint(dieAudio, transform.position,1);
            }
        }

        // Crossing 60% roars again without changing the attack mode.
        if (hp > 0 && lastCheckedHp > 0 && hp < maxHp * 0.6f && lastCheckedHp > maxHp * 0.6f)
        {
            // roar
            stateMachine.changeToNextState(states["roar"]);

            if (dieAudio != null && GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                AudioSource.PlayClipAtPoint(dieAudio, transform.position, 1);
            }
        }

        // Runs after every damage event, so the next call compares against this hp.
        lastCheckedHp = hp;
    }

    public override void initStates()
    {
        stateMachine = new FSMStateMachine();
        states = new Dictionary<string, FSMBaseState>();
        states["idle"] = new ZombieIdleState(stateMachine, this);
        states["walk"] = new ZombieWalkState(stateMachine, this);
        states["attack"] = new ZombieAttackState(stateMachine, this);
        states["die"] = new ZombieDieState(stateMachine, this);
        states["hit"] = new ZombieHitState(stateMachine, this);
        states["roar"] = new ZombieRoarState(stateMachine, this);

        ((ZombieAttackState) states["attack"]).animName = "throw";

        states["freeWalk"] = new ZombieFreeWalkState(stateMachine, this);

        if (!isFree)
        {
            // 畅定待机
            stateMachine.changeToNextState(states["idle"]);
        }
        else
        {
            // 畅定走动
            stateMachine.changeToNextState(states["freeWalk"]);
        }
    }

    protected override void initZombieHAE()
    {
        // Mission or endless-profile rates scale hp and attackPoint; maxHp then takes the scaled
        // hp, so the phase thresholds use it.
        if(mission != null)
        {
            hp *= mission.hp_rate;
            attackPoint *= mission.attack_Rate;

            lastCheckedHp = hp;
        }
        else if(endlessZombieProfile != null)
        {
            hp *= endlessZombieProfile.hp_rate;
            attackPoint *= endlessZombieProfile.attack_Rate;
        }

        maxHp = hp;
    }

    protected override void initZombieProps()
    {
        base.initZombieProps();

        // maxHp and lastCheckedHp start from hp, and attacks start in throw mode, as the "throw"
        // attack state does.
        maxHp = hp;
        lastCheckedHp = hp;

        attackRange = rangeAttackRange;
        isMeleeAttack = false;

        cameraObject = Camera.main.gameObject;
    }
    #endregion

    #region zombie events
    /// <summary>
    /// checkBossState runs after the die check; its hp &gt; 0 guard keeps a lethal hit from also
    /// roaring.
    /// </summary>
    public override void OnBodyAttacked(float damage)
    {
        OnGetDamage(damage);
        if (hp <= 0)
        {
            if(stateMachine.currentState != states["die"])
                stateMachine.changeToNextState(states["die"]);
        }

        checkBossState();
    }

    public override void OnExplode(float damage)
    {
        OnGetDamage(damage);
        if (hp <= 0)
        {
            if (stateMachine.currentState != states["die"])
            {
                // The grenade-kill daily task is recorded only on the hit that enters die.
                GameZomSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
                stateMachine.changeToNextState(states["die"]);
            }
        }

        checkBossState();
    }

    public override void OnHeadAttacked(float damage)
    {
        // Head hits deal double damage. A killing one adds half of gold scaled by goldRate (gold
        // 100 at rate 1.5 gives 75); others report 0.
        OnGetDamage(damage * 2);
        if (hp <= 0)
        {
            if (stateMachine.currentState != states["die"])
            {
                stateMachine.changeToNextState(states["die"]);
                iStoryController.addHeadShot((int)( 0.5f * gold * iStoryController.goldRate()));
            }
        }
        else
        {
            iStoryController.addHeadShot(0);
        }

        checkBossState();
    }

    /// <summary>
    /// Camera shake falls off linearly: distance 0 sends 0.2, 15 sends 0.1, and 30 or more sends 0.
    /// </summary>
    public void OnStep()
    {
        float distance = getDistance();
        float boomValue = 0.0f;

        if (distance < 30)
        {
            boomValue = (30 - distance)/30*.2f;
        }

        cameraObject.SendMessage("boom", boomValue);
    }
    #endregion
}
