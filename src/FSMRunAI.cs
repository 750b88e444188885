/*
 * Configures a running zombie that reuses the female zombie setup but swaps in run, fall and
 * shamble animations and a left-right attack state.
 */
using UnityEngine;

public class FSMRunAI : FSMFemaleZombieAI {

	public override void initStates() {
		stateMachine = new FSMStateMachine();

		states = new System.Collections.Generic.Dictionary<string, FSMBaseState> ();
		states ["idle"] = new ZombieIdleState (stateMachine, this);
		states ["walk"] = new ZombieWalkState (stateMachine, this);
		states ["attack"] = new ZombieAttackLeftRightState (stateMachine, this);
		states ["die"] = new ZombieDieState (stateMachine, this);
		states ["hit"] = new ZombieHitState (stateMachine, this);

		(states ["die"] as ZombieDieState).animName = "fallToFace";
		(states ["walk"] as ZombieWalkState).animName = "zombieRun";

		// Free wandering plays the shamble animation, while chasing uses zombieRun.
		states ["freeWalk"] = new ZombieFreeWalkState (stateMachine, this);
		(states ["freeWalk"] as ZombieFreeWalkState).walkAnimName = "shamble";
		// isFree picks the start state.
		if (!isFree) {
			stateMachine.changeToNextState (states ["idle"]);
		} else {
			stateMachine.changeToNextState (states ["freeWalk"]);
		}
	}

}
