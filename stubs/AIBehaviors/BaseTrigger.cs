// Stand-in for the AI behaviours kit's BaseTrigger (a condition that moves an agent to transitionState).
using UnityEngine;

public abstract class BaseTrigger : MonoBehaviour
{
	public BaseState transitionState;

	private bool m_initialized = false;

	internal bool fires(AIBehaviors fsm)
	{
		if (!m_initialized)
		{
			m_initialized = true;
			Init();
		}
		return Evaluate(fsm);
	}

	protected abstract void Init();
	protected abstract bool Evaluate(AIBehaviors fsm);
}
