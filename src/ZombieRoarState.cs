/*
 * Plays the roar animation from the moment of entry and hands the zombie back to idle when the
 * clip's length has elapsed.
 */
using UnityEngine;

public class ZombieRoarState : FSMBaseState
{
    private FSMZombieAI zombieAI;
    private float startTime;
    public string animName = null;
    public ZombieRoarState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
        : base(stateMachine)
    {
        this.zombieAI = zombieAI;
    }

    public override void DoEnter()
    {
        if (animName == null)
        {
            animName = "roar";
        }

        // Unlike the hit state, every entry restarts the timer.
        startTime = Time.time;
        zombieAI.playAnimation(animName);
    }
    public override void DoExecute()
    {
        if (Time.time - startTime > zombieAI.getAnimationTime(animName))
        {
            stateMachine.changeToNextState(zombieAI.states["idle"]);
        }
    }

    public override void DoExit()
    {
    }
}
