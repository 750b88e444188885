/*
 * Moves the zombie toward its target on the navigation agent until it can attack. Entry fixes an
 * aim point up to 3 units off the target in x and z, and the path target is later blended from
 * that point toward the target's live position as the zombie closes in. The route and speeds are
 * refreshed at most once a second; in between, only the speed eases down near the aim point. A
 * dead zombie is sent to the die state from any branch.
 */
using System;
using UnityEngine;

public class ZombieWalkState : FSMBaseState
{
    public string animName = null;
    public float originalSpeed;
    public float originalAngularSpeed;
    public float originalDistance;
    public Vector3 originalTarget;
    private Vector3 target;
    private FSMZombieAI zombieAI;
    private float lastModifiedTargetTime;

    public ZombieWalkState(FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine)
    {
        this.zombieAI = zombieAI;
    }

    public override void DoEnter()
    {
        if (animName == null)
        {
            animName = "walk";
        }
        zombieAI.playAnimationWithClipRate(animName, UnityEngine.Random.Range(0f, 1f));
        // Speed stays 0 until the first refresh in DoExecute, usually on the first frame because
        // lastModifiedTargetTime is reset to 0.
        zombieAI.agent.speed = 0;
        originalSpeed = zombieAI.getSpeed();
        originalAngularSpeed = zombieAI.angularSpeed;
        target = zombieAI.GetTargetObject().transform.position;
        float targetRangeX = 3;
        float targetRangeZ = 3;
        target.x += UnityEngine.Random.Range(-targetRangeX, targetRangeX);
        target.z += UnityEngine.Random.Range(-targetRangeZ, targetRangeZ);
        originalTarget = target;
        originalDistance = Vector3.Distance(target, zombieAI.transform.position);
        lastModifiedTargetTime = 0;
        

    }

    public override void DoExecute()
    {
        if (zombieAI.InMeleeAttackRange() && zombieAI.InMeleeAttackAngular())
        {
            stateMachine.changeToNextState(zombieAI.states["attack"]);
        }
        else if (zombieAI.InMeleeAttackRange())
        {
            Vector3 targetDir = zombieAI.GetTargetObject().transform.position - zombieAI.transform.position;
            targetDir.y = 0;
            Quaternion targetRotation = Quaternion.LookRotation(targetDir);
            // In reach but facing away, the zombie stands still and turns at most 5 degrees per
            // frame toward the target, ignoring height.
            zombieAI.transform.rotation = Quaternion.RotateTowards(zombieAI.transform.rotation, targetRotation, 5);
            zombieAI.agent.speed = 0;
        }
        else
        {
            if (Time.time - lastModifiedTargetTime > 1f)
            {
                // The obstacle is switched off before the agent is switched on, so the two
                // components are not active together.
                if (zombieAI.obstacle != null)
                {
                    zombieAI.obstacle.enabled = false;
                }
                zombieAI.agent.enabled = true;
                float environmentFactors = 1;
                if (zombieAI.iZombieEnvironment != null)
                {
                    environmentFactors = zombieAI.iZombieEnvironment.zombieMotionSpeed;
                }
                float distance = Vector3.Distance(target, zombieAI.transform.position) - zombieAI.attackRange;
                zombieAI.agent.speed = originalSpeed * environmentFactors;
                zombieAI.agent.angularSpeed = originalAngularSpeed  * environmentFactors;
                Vector3 newModifiedTarget = zombieAI.GetTargetObject().transform.position;
                // rate grows as the zombie closes in, e.g. originalDistance 20 and a current
                // distance of 15 give 0.25; Vector3.Slerp clamps it to 0..1.
                float rate = 1 - distance / originalDistance;
                target = Vector3.Slerp(originalTarget, newModifiedTarget, rate);
                zombieAI.agent.SetDestination(target);
                if (!zombieAI.agent.pathPending && !zombieAI.agent.hasPath)
                {
                    UnityEngine.Debug.LogError("Zombie have no path:" + zombieAI.gameObject.name);
                }
                lastModifiedTargetTime = Time.time;
            }
            else
            {
                float environmentFactors = 1;
                if (zombieAI.iZombieEnvironment != null)
                {
                    environmentFactors = zombieAI.iZombieEnvironment.zombieMotionSpeed;
                }
                float distance = Vector3.Distance(target, zombieAI.transform.position) - zombieAI.attackRange;
                // Below 5 units speed scales by distance/10 + 0.5, e.g. 4 units gives 0.9 and 0
                // gives 0.5; from 5 on it is full speed.
                zombieAI.agent.speed = originalSpeed * environmentFactors * (distance < 5 ? distance / 10f + 0.5f : 1f);
            }
        }

        if (zombieAI.hp <= 0)
        {
            stateMachine.changeToNextState(zombieAI.states["die"]);
        }
    }

    public override void DoExit()
    {
        zombieAI.agent.speed = 0;
    }
}
