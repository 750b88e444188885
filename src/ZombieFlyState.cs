using UnityEngine;

// A flying zombie's approach: it turns toward its aim point (the target plus its attack offset) at its angular
// speed while flying forward, and flies straight at the point for the last straightFlyDistance units. In reach
// of the target it attacks.
public class ZombieFlyState : FSMBaseState
{
	public string animName = null;
	private FSMFlyZombieAI m_zombie_ai;
	private float m_speed;

	public ZombieFlyState(FSMStateMachine stateMachine, FSMFlyZombieAI zombieAI) : base(stateMachine)
	{
		m_zombie_ai = zombieAI;
	}

	public override void DoEnter()
	{
		if (animName == null)
			animName = "walk";
		m_speed = m_zombie_ai.getSpeed();
		m_zombie_ai.playAnimation(animName);
	}

	public override void DoExecute()
	{
		if (m_zombie_ai.hp <= 0)
		{
			stateMachine.changeToNextState(m_zombie_ai.states["die"]);
			return;
		}
		if (m_zombie_ai.GetTargetObject() == null)
			return;
		if (m_zombie_ai.InMeleeAttackRange())
		{
			stateMachine.changeToNextState(m_zombie_ai.states["attack"]);
			return;
		}
		float factor = m_zombie_ai.iZombieEnvironment != null ? m_zombie_ai.iZombieEnvironment.zombieMotionSpeed : 1;
		float step = m_speed * factor * Time.deltaTime;
		Transform t = m_zombie_ai.transform;
		Vector3 aim = m_zombie_ai.target + m_zombie_ai.attackPositionOffset;
		Vector3 dir = aim - t.position;
		if (dir.sqrMagnitude <= 0)
			return;
		Quaternion look = Quaternion.LookRotation(dir);
		if (dir.magnitude <= m_zombie_ai.straightFlyDistance)
		{
			t.rotation = look;
			t.position = Vector3.MoveTowards(t.position, aim, step);
		}
		else
		{
			t.rotation = Quaternion.RotateTowards(t.rotation, look, m_zombie_ai.angularSpeed * factor * Time.deltaTime);
			t.position += t.forward * step;
		}
	}

	public override void DoExit()
	{
	}
}
