/*
 * Runs in edit mode too. Each frame it keeps the shared materials of child renderers at the target
 * widget's draw-call render queue, one ahead, one behind or equal. Materials are written only when
 * that value changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQueueModifier : MonoBehaviour
{
	public enum QueuePosition
	{
		Back,
		Front,
		Equal
	}

	[SerializeField]
	private UIWidget m_target;

	[SerializeField]
	private QueuePosition m_type = QueuePosition.Front;

	private int m_last_queue;

	private Renderer[] m_renderers;

	private void Awake()
	{
		m_renderers = GetComponentsInChildren<Renderer>(true);
	}

	private void OnEnable()
	{
		// Clearing the cache makes the next Update reapply the queue after re-enabling.
		m_last_queue = 0;
	}

	private void Update()
	{
		if ((bool)m_target && (bool)m_target.drawCall)
		{
			int num = m_target.drawCall.renderQueue;
			if (m_type != QueuePosition.Equal)
			{
				// Example: a draw-call queue of 3000 yields 3001 for Front and 2999 for Back.
				num += ((m_type != QueuePosition.Front) ? (-1) : 1);
			}
			if (m_last_queue != num)
			{
				foreach (Renderer renderer in m_renderers)
				{
					// sharedMaterial is changed in place, so other renderers using the same
					// material get this queue too.
					renderer.sharedMaterial.renderQueue = num;
				}
				m_last_queue = num;
			}
		}
	}
}
