/*
 * Runs a zombie's melee attack as a machine nested inside one outer state. Each outer tick first
 * checks the zombie's hp, then advances the inner machine. The three inner states share the
 * parent's zombieAI, its states dictionary and its face_target helper. Steps inside the attack
 * switch the inner machine, while leaving the attack (to idle or die) switches the parent's outer
 * stateMachine.
 */
using UnityEngine;
using System.Collections.Generic;

// A zombie's attack, run as an inner state machine: prepare (turn to the target and wait attackPrepareTime),
// attack (play animName and strike at the middle of the clip), reload (wait attackReloadTime). After reload the
// zombie strikes again while the target stays in reach, else it goes back to idle, which chases again.
public class ZombieAttackState : FSMBaseState
{
	public string animName = null;
	public FSMZombieAI zombieAI;
	public FSMStateMachine innerStateMachine;
	/// <summary>
	/// Keyed "prepare", "attack" and "reload"; the inner states find their successor by these keys,
	/// so the names in initStates must match.
	/// </summary>
	public Dictionary<string, FSMBaseState> states;

	public ZombieAttackState(FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine)
	{
		this.zombieAI = zombieAI;
		innerStateMachine = new FSMStateMachine();
		states = new Dictionary<string, FSMBaseState>();
		// initStates is virtual and runs inside this constructor, so an override runs before any
		// subclass constructor body has set its fields.
		initStates();
	}

	protected virtual void initStates()
	{
		states["prepare"] = new PrepareState(innerStateMachine, this);
		states["attack"] = new AttackState(innerStateMachine, this);
		states["reload"] = new ReloadState(innerStateMachine, this);
	}

	public override void DoEnter()
	{
		if (animName == null)
			animName = "attack";
		if (zombieAI.agent != null)
			zombieAI.agent.speed = 0;
		// Each entry restarts at prepare, so every new attack waits the full prepare time again.
		innerStateMachine.changeToNextState(states["prepare"]);
	}

	public override void DoExecute()
	{
		// Death is checked before the inner update, so it cuts in at any phase, even mid-clip.
		if (zombieAI.hp <= 0)
		{
			stateMachine.changeToNextState(zombieAI.states["die"]);
			return;
		}
		innerStateMachine.FSMUpdate();
	}

	public override void DoExit()
	{
	}

	private void face_target()
	{
		GameObject target = zombieAI.GetTargetObject();
		if (target == null)
			return;
		Vector3 dir = target.transform.position - zombieAI.transform.position;
		// Zeroing y keeps the turn to yaw only; the sqrMagnitude test skips LookRotation when the
		// target stands directly above or below.
		dir.y = 0;
		if (dir.sqrMagnitude > 0)
			zombieAI.transform.rotation = Quaternion.RotateTowards(zombieAI.transform.rotation, Quaternion.LookRotation(dir), zombieAI.angularSpeed * Time.deltaTime);
	}

	public class PrepareState : FSMBaseState
	{
		private ZombieAttackState m_parent;
		private float m_start_time;

		public PrepareState(FSMStateMachine stateMachine, ZombieAttackState parentState) : base(stateMachine)
		{
			m_parent = parentState;
		}

		public override void DoEnter()
		{
			m_start_time = Time.time;
			m_parent.zombieAI.playAnimation("idle");
		}

		public override void DoExecute()
		{
			m_parent.face_target();
			if (Time.time - m_start_time > m_parent.zombieAI.attackPrepareTime)
				stateMachine.changeToNextState(m_parent.states["attack"]);
		}
	}

	private class AttackState : FSMBaseState
	{
		private ZombieAttackState m_parent;
		private float m_start_time;
		private bool m_is_attack_done;

		public AttackState(FSMStateMachine stateMachine, ZombieAttackState parentState) : base(stateMachine)
		{
			m_parent = parentState;
		}

		public override void DoEnter()
		{
			m_start_time = Time.time;
			m_is_attack_done = false;
			m_parent.zombieAI.playAnimation(m_parent.animName);
		}

		public override void DoExecute()
		{
			float length = m_parent.zombieAI.getAnimationTime(m_parent.animName);
			// With a 1.2-second clip, the strike fires once after 0.6 seconds (m_is_attack_done
			// blocks repeats), and reload starts after 1.2 seconds.
			if (Time.time - m_start_time > length)
			{
				stateMachine.changeToNextState(m_parent.states["reload"]);
			}
			else if (Time.time - m_start_time > length * 0.5f && !m_is_attack_done)
			{
				m_is_attack_done = true;
				m_parent.zombieAI.attackTarget(FSMZombieAI.AttackDirection.unknow);
			}
		}
	}

	public class ReloadState : FSMBaseState
	{
		private ZombieAttackState m_parent;
		private float m_start_time;

		public ReloadState(FSMStateMachine stateMachine, ZombieAttackState parentState) : base(stateMachine)
		{
			m_parent = parentState;
		}

		public override void DoEnter()
		{
			m_start_time = Time.time;
			m_parent.zombieAI.playAnimation("idle");
		}

		public override void DoExecute()
		{
			if (Time.time - m_start_time <= m_parent.zombieAI.attackReloadTime)
				return;
			// prepare goes through the inner stateMachine, but idle goes through the parent's
			// outer stateMachine, which ends this attack state.
			FSMZombieAI ai = m_parent.zombieAI;
			if (ai.GetTargetObject() != null && ai.InMeleeAttackRange())
				stateMachine.changeToNextState(m_parent.states["prepare"]);
			else
				m_parent.stateMachine.changeToNextState(ai.states["idle"]);
		}
	}
}
