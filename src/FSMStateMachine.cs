/*
 * Runs one current state per update; switching exits the old state, then enters the new one.
 */
using UnityEngine;

public class FSMStateMachine  {
	public FSMBaseState currentState;
	public FSMStateMachine() {
		
	}

	public void changeToNextState(FSMBaseState state) {
		if (currentState != null) {
			currentState.DoExit ();
		}

		state.DoEnter ();

		currentState = state;
	}
	
	public void FSMUpdate () {
		currentState.DoExecute ();
	}
}
