/*
 * Plays the hit animation and returns the zombie to idle once the clip's length has passed since
 * it started.
 */
using UnityEngine;

public class ZombieHitState : FSMBaseState
{
    private FSMZombieAI zombieAI;
    private float startTime;
    public string animName = null;
    public ZombieHitState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
        : base(stateMachine)
    {
        this.zombieAI = zombieAI;
    }

    public override void DoEnter()
    {
        if (animName == null)
        {
            animName = "hit";
        }

        // A new hit restarts the clip only after the previous one has run its full length, so
        // rapid hits neither keep resetting it nor lengthen the state.
        if (Time.time - startTime > zombieAI.getAnimationTime(animName))
        {
            startTime = Time.time;
            zombieAI.getAnimation(animName).time = 0;
            zombieAI.playAnimation(animName);
        }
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
