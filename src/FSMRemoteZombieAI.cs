/*
 * Sets up a ranged zombie whose attack throws a copy of a prefab at the target and which starts
 * either idle or free-walking.
 */
using UnityEngine;

public class FSMRemoteZombieAI : FSMZombieAI {
	public Transform throwTransform;
	public GameObject throwObject;

	public override void attackTarget(FSMZombieAI.AttackDirection attackDirection){
		if (hp > 0 && throwObject != null) {	//activation objects
			GameObject go = Instantiate (throwObject, throwTransform.position, Quaternion.identity) as GameObject;
			go.SetActive (true);

			Rigidbody rigidbody = go.AddComponent<Rigidbody>();

			Vector3 position = go.transform.position;
			Vector3 target = GetTargetObject().gameObject.transform.position;
			float t = 0.5f;
			float dx = position.x - target.x;
			float dy = position.y - target.y;
			float dz = position.z - target.z;
			// The force grows with the gap divided by t, with a fixed upward part: a 2-unit gap in
			// x gives Vx -600, and Vy is 400 minus 300 times the height gap.
			float Vx = (-150f * dx / t);
			float Vz = (-150f * dz / t);
			float Vy = (800f * t - 150f * dy / t);

			rigidbody.GetComponent<Rigidbody>().AddForceAtPosition(new Vector3(Vx, Vy, Vz),position);
		}
	}

	public override void initStates() {
		stateMachine = new FSMStateMachine();

		states = new System.Collections.Generic.Dictionary<string, FSMBaseState> ();
		states ["idle"] = new ZombieIdleState (stateMachine, this);
		states ["walk"] = new ZombieWalkState (stateMachine, this);
		states ["attack"] = new ZombieAttackState (stateMachine, this);
		states ["die"] = new ZombieDieState (stateMachine, this);
		states ["hit"] = new ZombieHitState (stateMachine, this);

		(states ["attack"] as ZombieAttackState).animName = "throw";

		states ["freeWalk"] = new ZombieFreeWalkState (stateMachine, this);
		// isFree chooses the start state: idle, or free wandering.
		if (!isFree) {
			stateMachine.changeToNextState (states ["idle"]);
		} else {
			stateMachine.changeToNextState (states ["freeWalk"]);
		}
	}
}
