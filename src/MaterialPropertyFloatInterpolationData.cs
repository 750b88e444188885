/*
 * Holds serialized settings for animating one float property on a material. A coroutine drives the
 * value from start to end along a curve over a duration, and stops advancing while the world is
 * paused.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MaterialPropertyFloatInterpolationData {
	[SerializeField] private string m_property_name;
	[SerializeField] private float m_start_value;
	[SerializeField] private float m_end_value;
	[SerializeField] private float m_duration;
	[SerializeField] private AnimationCurve m_curve;

	public AnimationCurve Curve {
		get { return m_curve; }
	}

	public float Duration {
		get { return m_duration; }
	}
	
	public float EndValue {
		get { return m_end_value; }
	}

	public string PropertyName {
		get { return m_property_name; }
	}
	
	public float StartValue {
		get { return m_start_value; }
	}
	
	/// <summary>
	/// Only unpaused frames add Time.deltaTime, so t = time / Duration. With Duration 2, t reaches
	/// 0.5 after 1 s of unpaused play. After the loop, the exact end value at t = 1 is written. It
	/// stops early if the material is destroyed.
	/// </summary>
	public IEnumerator interpolate_coroutine(Material target) {
		if (target != null && this.Duration > 0f) {
			float time = 0f;
			float t = 0f;
			while (t < 1f) {
                if (!Main.IsWorldPaused) {
                    if (target == null) {
						yield break;
					}
					target.SetFloat(this.PropertyName, Mathf.Lerp(this.StartValue, this.EndValue, this.Curve.Evaluate(t)));
					time += Time.deltaTime;
					t = time / this.Duration;
				}
				
				yield return new WaitForEndOfFrame();
			}
			if (target != null) {
				target.SetFloat(this.PropertyName, Mathf.Lerp(this.StartValue, this.EndValue, this.Curve.Evaluate(1f)));
			}
		}
	}
}
