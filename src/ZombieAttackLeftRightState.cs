/// <summary>
/// Runs this zombie's attack as an inner state machine with prepare, attack and reload substates,
/// all built by initStates and stored by name. The attack substate hands control to the substate
/// stored under "reload" once its animation ends.
/// </summary>
public class ZombieAttackLeftRightState : ZombieAttackState
{
    public ZombieAttackLeftRightState (FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine, zombieAI)
    {
    }

    /// <summary>
    /// AttackState finds reload through the "reload" key, so these keys must stay in step with that
    /// lookup.
    /// </summary>
    protected override void initStates ()
    {
        states["prepare"] = new PrepareState(innerStateMachine, this);
        states["attack"] = new AttackState(innerStateMachine, this);
        states["reload"] = new ReloadState(innerStateMachine, this);
    }

    private class AttackState : FSMBaseState
    {
        private string attackName;
        private ZombieAttackState parentState;
        private float startTime;
        /// <summary>
        /// Stops the strike from firing more than once on each entry.
        /// </summary>
        private bool isAttackDone;
        public AttackState (FSMStateMachine stateMachine, ZombieAttackState parentState) : base(stateMachine)
        {
            this.parentState = parentState;
            attackName = UnityEngine.Random.Range(0, 2) == 0 ? "attack1" : "attack2";
        }

        public override void DoEnter ()
        {
            startTime = UnityEngine.Time.time;
            parentState.zombieAI.playAnimation(attackName);
            isAttackDone = false;
        }

        public override void DoExecute ()
        {
            // For example, with a 2-second animation the strike fires once after 1 second has
            // passed, and reload follows after 2 seconds.
            float doneAnimTime = parentState.zombieAI.getAnimationTime(attackName);
            if (UnityEngine.Time.time - startTime > doneAnimTime)
            {
                stateMachine.changeToNextState(parentState.states["reload"]);
            }
            else if (UnityEngine.Time.time - startTime > doneAnimTime * 0.5f && !isAttackDone)
            {
                isAttackDone = true;
                parentState.zombieAI.attackTarget(attackName.Equals("attack1") ? FSMZombieAI.AttackDirection.left : FSMZombieAI.AttackDirection.right);
            }
        }

        public override void DoExit ()
        {
            // Random.Range with integers excludes its upper bound, so this returns 0 or 1 and the
            // next entry may use the other animation.
            attackName = UnityEngine.Random.Range(0, 2) == 0 ? "attack1" : "attack2";
        }
    }
}
