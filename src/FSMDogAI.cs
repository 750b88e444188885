/*
 * A dog variant of FSMZombieAI with idle, walk, attack, die and free-walk states but no hit state,
 * so damage never interrupts it. Each handler only applies damage and enters die once hp reaches
 * 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FSMDogAI : FSMZombieAI
{
    #region methods
    public override void initStates()
    {
        stateMachine = new FSMStateMachine();
        states = new Dictionary<string, FSMBaseState>();
        states["idle"] = new ZombieIdleState(stateMachine, this);
        states["walk"] = new ZombieWalkState(stateMachine, this);
        states["attack"] = new ZombieAttackState(stateMachine, this);
        states["die"] = new ZombieDieState(stateMachine, this);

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
        OnGetDamage(damage);
    
        // hp of exactly 0 counts as dead, and the currentState check stops a second die
        // transition.
        if (hp <= 0)
        {
            if (stateMachine.currentState != states["die"])
                stateMachine.changeToNextState(states["die"]);
        }
    }

    public override void OnExplode(float damage)
    {
        OnGetDamage(damage);
        if (hp <= 0)
        {
            if (stateMachine.currentState != states["die"])
            {
                // Grenade kills are logged once, when die is entered.
                GameZomSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
                stateMachine.changeToNextState(states["die"]);
            }
        }
    }

    public override void OnHeadAttacked(float damage)
    {
        // Head hits double the damage; a kill adds half of gold times goldRate, and a non-lethal
        // hit reports 0.
        OnGetDamage(damage * 2);
        if (hp <= 0)
        {
            if (stateMachine.currentState != states["die"])
            {
                stateMachine.changeToNextState(states["die"]);
                iStoryController.addHeadShot((int)(0.5f * gold * iStoryController.goldRate()));
            }
        }
        else
        {
            iStoryController.addHeadShot(0);
        }
    }
    #endregion
}
