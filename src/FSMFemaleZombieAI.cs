/*
 * A female zombie variant of FSMZombieAI with left-right melee and hit reactions. At setup it
 * picks walk or shamble at random for both walking states, and shambling slows base speed. Each
 * damage handler sets the hit and death animation names before any state change, so body hits fall
 * to the face while explosions and head hits fall back. Animation speed is randomised per zombie
 * unless an environment sets it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FSMFemaleZombieAI : FSMZombieAI
{
    public float shambleSpeed = 1f;

    #region methods
    public override void initStates()
    {
        stateMachine = new FSMStateMachine();
        states = new Dictionary<string, FSMBaseState>();
        states["idle"] = new ZombieIdleState(stateMachine, this);
        states["walk"] = new ZombieWalkState(stateMachine, this);
        states["attack"] = new ZombieAttackLeftRightState(stateMachine, this);
        states["die"] = new ZombieDieState(stateMachine, this);
        states["hit"] = new ZombieHitState(stateMachine, this);

        ((ZombieDieState)states["die"]).animName = "fallToFace";
        string walkAnimName = "walk";
        // Integer Range(0, 2) returns 0 or 1, an even split; shamble also sets base.speed to
        // shambleSpeed.
        switch(UnityEngine.Random.Range(0, 2))
        {
            case 0:
                walkAnimName = "walk";
                break;
            case 1:
                walkAnimName = "shamble";
                base.speed = shambleSpeed;
                break;
        }
        ((ZombieWalkState)states["walk"]).animName = walkAnimName;

        // Free walking uses the same chosen animation.
        states["freeWalk"] = new ZombieFreeWalkState(stateMachine, this);
        ((ZombieFreeWalkState)states["freeWalk"]).walkAnimName = walkAnimName;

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
    #endregion

    #region zombie events
    public override void OnBodyAttacked(float damage)
    {
        // Hit and die names are set before hp is checked, so the die state plays the matching
        // fall.
        OnGetDamage(damage);
        ((ZombieHitState)states["hit"]).animName = "hit1";
        ((ZombieDieState)states["die"]).animName = "fallToFace";
        if (hp > 0)
        {
            // A body-hit reaction needs both the freeHitTime cooldown and accumulated damage above
            // maxHp * hitAccumulationRate, and it resets both.
            if (Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate)
            {
                stateMachine.changeToNextState(states["hit"]);
                lastHitTime = Time.time;
                accumulationDamage = 0f;
            }
        }
        else
        {
            if (stateMachine.currentState != states["die"])
                stateMachine.changeToNextState(states["die"]);
        }
    }

    public override void OnExplode(float damage)
    {
        OnGetDamage(damage);
        ((ZombieHitState)states["hit"]).animName = "hit1";
        ((ZombieDieState)states["die"]).animName = "fallBack";
        if (hp > 0)
        {
            // Explosions react on the cooldown alone and keep the accumulated damage.
            if (Time.time - lastHitTime > freeHitTime)
            {
                stateMachine.changeToNextState(states["hit"]);
                lastHitTime = Time.time;
            }
        }
        else
        {
            if (stateMachine.currentState != states["die"])
            {
                GameZomSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
                stateMachine.changeToNextState(states["die"]);
            }
        }
    }

    public override void OnHeadAttacked(float damage)
    {
        // Head hits double the damage and report a headshot; a kill adds half of gold times
        // goldRate, so gold 40 at rate 1 gives 20.
        OnGetDamage(damage * 2);
        ((ZombieHitState)states["hit"]).animName = "hit2";
        ((ZombieDieState)states["die"]).animName = "fallBack";
        if (hp > 0)
        {
            if (Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate)
            {
                // 冲车受击动画
                stateMachine.changeToNextState(states["hit"]);
                lastHitTime = Time.time;
                accumulationDamage = 0f;
            }

            iStoryController.addHeadShot(0);
        }
        else
        {
            if (stateMachine.currentState != states["die"])
            {
                stateMachine.changeToNextState(states["die"]);
                iStoryController.addHeadShot((int)(0.5f * gold * iStoryController.goldRate()));
            }
        }
    }
    #endregion

    protected override void resetAnimationSpeed()
    {
        // Each zombie gets a random rate from 0.8 to 1.2, but an environment's zombieMotionSpeed
        // replaces it entirely.
        float rate = 1.0f + UnityEngine.Random.Range(-0.2f, 0.2f);

        if (iZombieEnvironment != null)
        {
            rate = iZombieEnvironment.zombieMotionSpeed;
        }

        foreach (AnimationState state in animation)
        {
            state.speed = 1 * rate;
        }
    }
}
