/*
 * Plays the idle animation and waits for a target, moving to attack when the target is in melee
 * range and angle, or to walk when the zombie is no longer free.
 */
using UnityEngine;

public class ZombieIdleState : FSMBaseState
{
    public string animName = null;
    private FSMZombieAI zombieAI;
    public ZombieIdleState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
        : base(stateMachine)
    {
        this.zombieAI = zombieAI;
    }

    public override void DoEnter()
    {
        if (animName == null)
        {
            animName = "idle";
        }

        zombieAI.playAnimation(animName);
    }

    public override void DoExecute()
    {
        // With no target the zombie stays idle.
        if (zombieAI.GetTargetObject() != null)
        {
            // Attack is checked first, so a zombie within reach attacks even while free.
            if (zombieAI.InMeleeAttackRange() && zombieAI.InMeleeAttackAngular())
            {
                stateMachine.changeToNextState(zombieAI.states["attack"]);
            }
            else if (!zombieAI.isFree)
            {
                stateMachine.changeToNextState(zombieAI.states["walk"]);
            }
        }
    }

    public override void DoExit()
    { 
    }
}
