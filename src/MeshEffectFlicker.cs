/*
 * Makes a material flicker. A coroutine started on enable repeatedly picks a random target colour
 * around the base colour, then eases the material toward it.
 */
using UnityEngine;
using System.Collections;

public class MeshEffectFlicker : MonoBehaviour {
    private const float TOLERANCE = 0.005f;

	[SerializeField] private Material m_material;
    [SerializeField] private Color m_base_color = new Color();
	[SerializeField, Range(0f, 1f)] private float m_delta_r;
	[SerializeField, Range(0f, 1f)] private float m_delta_b;
	[SerializeField, Range(0f, 1f)] private float m_delta_g;
	[SerializeField, Range(0f, 1f)] private float m_dt_min;
	[SerializeField, Range(0f, 1f)] private float m_dt_max;
	
	private IEnumerator flicker_coroutine() {
		while (true) {
			// new colors
			float r = Mathf.Max(0f, (float)(m_base_color.r + m_delta_r * Random.Range(-1f, 1f)));
            float g = Mathf.Max(0f, (float)(m_base_color.g + m_delta_g * Random.Range(-1f, 1f)));
            float b = Mathf.Max(0f, (float)(m_base_color.b + m_delta_b * Random.Range(-1f, 1f)));
			// how fast to change
			float dt = Random.Range(m_dt_min, m_dt_max);

			// Each step lerps by the same fraction dt toward the target. The loop ends as soon as
			// any one channel comes within TOLERANCE of its target, then a new target is picked on
			// the next frame.
			while (Mathf.Abs(r - m_material.color.r) > TOLERANCE && Mathf.Abs(g - m_material.color.g) > TOLERANCE && Mathf.Abs(b - m_material.color.b) > TOLERANCE) {
				// update color
                m_material.color = new Color(Mathf.Lerp(m_material.color.r, r, dt), Mathf.Lerp(m_material.color.g, g, dt), Mathf.Lerp(m_material.color.b, b, dt));
				yield return new WaitForFixedUpdate();
			}

			yield return null;
		}
	}

	private void OnEnable() {
		this.StartCoroutine(this.flicker_coroutine());
	}
}
