// Stand-in for the AI behaviours kit's AIBehaviors (an agent's state machine: its states, health, targets).
using UnityEngine;

public class AIBehaviors : MonoBehaviour
{
	public BaseState[] states = new BaseState[0];
	public BaseState currentState;
	public float health = 100f;
	public string[] playerTags = new string[] { "Player" };
	public AudioSource audioSource;

	private Transform m_rotation_target;
	private float m_rotation_speed;

	void Start()
	{
		if (currentState == null && states.Length > 0)
			currentState = states[0];
		if (currentState != null)
			currentState.enter(this);
	}

	void Update()
	{
		if (currentState != null)
		{
			BaseState next = currentState.next_state(this);
			if (next != null && next != currentState)
				ChangeActiveState(next);
			currentState.tick(this);
		}
		if (m_rotation_target != null)
			turn_towards(m_rotation_target.position, m_rotation_speed);
	}

	public void ChangeActiveState(BaseState state)
	{
		if (currentState != null)
			currentState.leave(this);
		currentState = state;
		if (currentState != null)
			currentState.enter(this);
	}

	public float GetHealthValue()
	{
		return health;
	}

	public void SetPlayerTags(string[] tags)
	{
		playerTags = tags;
	}

	// Moves toward the target at the speed a second, turning at the rotation speed in degrees a second.
	public void MoveTowardsAg(Transform target, float movementSpeed, float rotationSpeed)
	{
		if (target == null)
			return;
		turn_towards(target.position, rotationSpeed);
		transform.position = Vector3.MoveTowards(transform.position, target.position, movementSpeed * Time.deltaTime);
	}

	// Keeps turning the agent toward the target each frame.
	public void RotateAgent(Transform target, float rotationSpeed)
	{
		m_rotation_target = target;
		m_rotation_speed = rotationSpeed;
	}

	public void PlayAudio()
	{
		if (audioSource != null && audioSource.clip != null)
			audioSource.Play();
	}

	private void turn_towards(Vector3 point, float speed)
	{
		Vector3 dir = point - transform.position;
		dir.y = 0f;
		if (dir.sqrMagnitude > 0f)
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), speed * Time.deltaTime);
	}
}
