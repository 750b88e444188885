/*
 * A crawling zombie variant of FSMZombieAI with a left-right melee attack and no roar. Damage
 * handlers set the hit animation name, then enter the hit state only after the freeHitTime
 * cooldown has passed. Body and head hits also need accumulated damage above maxHp *
 * hitAccumulationRate, while explosions skip that check. Animation speed follows the environment's
 * motion speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FSMCrawlZombieAI : FSMZombieAI
{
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
    #endregion

    #region zombie events
    public override void OnBodyAttacked(float damage)
    {
        // Body hits use hit1, and a reaction resets both the cooldown and the damage accumulator.
        OnGetDamage(damage);
        ((ZombieHitState)states["hit"]).animName = "hit1";
        if (hp > 0)
        {
            // Example: maxHp 100 and hitAccumulationRate 0.2 need more than 20 damage gathered
            // since the last reaction.
            if (Time.time - lastHitTime > freeHitTime && accumulationDamage > maxHp * hitAccumulationRate)
            {
                // 冲车受击动画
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
        this.OnGetDamage(damage);
        ((ZombieHitState)states["hit"]).animName = "hit1";
        if (hp > 0)
        {
            // Explosions react on the cooldown alone and leave accumulationDamage untouched.
            if (Time.time - lastHitTime > freeHitTime)
            {
                // 冲车受击动画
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
        // Head hits double the damage, use hit2 and report a headshot; a kill adds half of gold
        // scaled by goldRate.
        OnGetDamage(damage * 2);
        ((ZombieHitState)states["hit"]).animName = "hit2";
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
        // Rate is 1 unless an environment supplies zombieMotionSpeed, and it is applied to every
        // clip.
        float rate = 1.0f;

        if(iZombieEnvironment != null)
        {
            rate = iZombieEnvironment.zombieMotionSpeed;
        }
        foreach (AnimationState state in animation)
        {
            state.speed = 1 * rate;
        }
    }
}
