// Stand-in for the AI behaviours kit's BaseState (one state of an agent, with the triggers that leave it).
using UnityEngine;

public abstract class BaseState : MonoBehaviour
{
	public float movementSpeed = 1f;
	public float rotationSpeed = 90f;
	public BaseTrigger[] triggers = new BaseTrigger[0];

	internal void enter(AIBehaviors fsm)
	{
		Init(fsm);
	}

	internal void leave(AIBehaviors fsm)
	{
		StateEnded(fsm);
	}

	// The first trigger that fires names the next state; else the state's own Reason decides to stay.
	internal BaseState next_state(AIBehaviors fsm)
	{
		foreach (BaseTrigger trigger in triggers)
		{
			if (trigger != null && trigger.fires(fsm))
				return trigger.transitionState;
		}
		return null;
	}

	internal void tick(AIBehaviors fsm)
	{
		if (Reason(fsm))
			Action(fsm);
	}

	protected abstract void Init(AIBehaviors fsm);
	protected abstract bool Reason(AIBehaviors fsm);
	protected abstract void Action(AIBehaviors fsm);
	protected abstract void StateEnded(AIBehaviors fsm);
}
