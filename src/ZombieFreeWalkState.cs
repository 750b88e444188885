/*
 * Drives a zombie's wandering while it is free: a private inner state machine alternates between
 * an idle substate that waits a random time and a walk substate that heads for a point supplied
 * through FSMZombieAI.GetNextFreeWalkPositionDelegate. The outer state ticks the inner machine
 * every frame and, as soon as zombieAI.isFree turns false, hands the outer machine to
 * zombieAI.states["walk"]. Both substates reach the zombie and the animation names through their
 * parent reference, so initStates must have filled the dictionary before DoEnter runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZombieFreeWalkState : FSMBaseState
{
    /// <summary>
    /// Substates keyed "idle" and "walk"; both are built on innerStateMachine, never on the outer
    /// machine.
    /// </summary>
    public Dictionary<String, FSMBaseState> states;
    public FSMStateMachine innerStateMachine;
    public String walkAnimName;
    public String idleAnimName;
    private FSMZombieAI zombieAI;

    public ZombieFreeWalkState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
        : base(stateMachine)
    {
        this.walkAnimName = "walk";
        this.idleAnimName = "idle";
        this.zombieAI = zombieAI;
        innerStateMachine = new FSMStateMachine();
        states = new Dictionary<String, FSMBaseState>();
        walkAnimName = "walk";
        idleAnimName = "idle";
        initStates();
    }

    public override void DoEnter()
    {
        // Every entry restarts wandering from idle, whatever substate was active at the last exit.
        innerStateMachine.changeToNextState(states["idle"]);
    }

    public override void DoExecute()
    {
        // The inner tick runs before the freedom check, so a substate may still switch on the
        // frame the zombie stops being free.
        innerStateMachine.FSMUpdate();
        if (!zombieAI.isFree)
        {
            stateMachine.changeToNextState(zombieAI.states["walk"]);
        }
    }

    public override void DoExit()
    {
    }

    private void initStates()
    {
        states["idle"] = new IdleState(innerStateMachine, this);
        states["walk"] = new WalkState(innerStateMachine, this);
    }

    private class IdleState : FSMBaseState
    {
        private float startTime;
        private float idleTime;
        private ZombieFreeWalkState parentState;
        public IdleState(FSMStateMachine stateMachine, ZombieFreeWalkState parentState)
            : base(stateMachine)
        {
            this.parentState = parentState;
        }

        public override void DoEnter()
        {
            // Wait between 0 and 3 seconds before deciding again.
            idleTime = UnityEngine.Random.Range(0f, 3f);
            parentState.zombieAI.playAnimation(parentState.idleAnimName);
            startTime = Time.time;
        }

        public override void DoExecute()
        {
            if (Time.time - startTime > idleTime)
            {
                // Each expired wait has a 30% chance to start walking; otherwise idle is requested
                // again.
                if (UnityEngine.Random.Range(0f, 1f) < 0.3f)
                {
                    UnityEngine.Debug.Log("Into walk State");
                    stateMachine.changeToNextState(parentState.states["walk"]);
                }
                else
                {
                    stateMachine.changeToNextState(parentState.states["idle"]);
                }
            }
        }

        public override void DoExit()
        {
        }
    }

    private class WalkState : FSMBaseState
    {
        private Vector3 destination;
        private ZombieFreeWalkState parentState;
        public WalkState(FSMStateMachine stateMachine, ZombieFreeWalkState parentState)
            : base(stateMachine)
        {
            this.parentState = parentState;
        }

        public override void DoEnter()
        {
            // Without a destination source the substate cannot move, so it logs and falls back to
            // idle.
            if (parentState.zombieAI.GetNextFreeWalkPositionDelegate == null)
            {
                Debug.LogError("Check GetNextFreeWalkPositionDelegate failed");
                stateMachine.changeToNextState(parentState.states["idle"]);
                return;
            }
            destination = parentState.zombieAI.GetNextFreeWalkPositionDelegate();
            Debug.Log("Get destination:" + destination);
            parentState.zombieAI.PlayAnimationNow(parentState.walkAnimName);
            Debug.Log("parentState.walkAnimName:" + parentState.walkAnimName);
            parentState.zombieAI.agent.enabled = true;
            float environmentFactors = 1;
            if (parentState.zombieAI.iZombieEnvironment != null)
            {
                environmentFactors = parentState.zombieAI.iZombieEnvironment.zombieMotionSpeed;
            }
            // Free walking uses a fixed speed of 1, while turning uses half the zombie's
            // angularSpeed scaled by the environment, e.g. 120 with factor 1 gives 60.
            parentState.zombieAI.agent.speed = 1;
            parentState.zombieAI.agent.angularSpeed = parentState.zombieAI.angularSpeed * environmentFactors/2;
        }

        public override void DoExecute()
        {
            // The destination is re-issued every frame, and whenever the agent reports no path and
            // none is pending the substate returns to idle.
            parentState.zombieAI.agent.SetDestination(destination);
            if (!parentState.zombieAI.agent.pathPending && !parentState.zombieAI.agent.hasPath)
            {
                stateMachine.changeToNextState(parentState.states["idle"]);
            }
        }

        public override void DoExit()
        {
            // Leaving zeroes speed and turning, so whichever state runs next must set its own
            // agent speeds.
            parentState.zombieAI.agent.speed = 0;
            parentState.zombieAI.agent.angularSpeed = 0;
        }
    }
}
