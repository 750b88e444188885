using UnityEngine;

// The zombie dies: OnZombieDie pays the kill and swaps in the dissolve shader, the die clip plays, then the body
// dissolves at m_fDestruktionSpeed a second and the zombie is destroyed once fully gone.
public class ZombieDieState : FSMBaseState
{
	public string animName = null;
	private FSMZombieAI m_zombie_ai;
	private float m_start_time;
	private float m_fade;

	public ZombieDieState(FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine)
	{
		m_zombie_ai = zombieAI;
	}

	public override void DoEnter()
	{
		if (animName == null)
			animName = "die";
		m_start_time = Time.time;
		m_fade = 0;
		m_zombie_ai.OnZombieDie();
		m_zombie_ai.PlayAnimationNow(animName);
	}

	public override void DoExecute()
	{
		if (Time.time - m_start_time <= m_zombie_ai.getAnimationTime(animName))
			return;
		m_fade += Time.deltaTime * m_zombie_ai.m_fDestruktionSpeed;
		m_zombie_ai.fadeBody(m_fade);
		if (m_fade >= 1)
			m_zombie_ai.destroy();
	}

	public override void DoExit()
	{
	}
}
