/*
 * Moves a target along a smooth path through local-space points, and keeps child ControlPoint
 * objects in step with those points in the editor. play copies the Options and places the start
 * and end points. A coroutine then steps t from 0 to 1 over Duration seconds, calling evaluate
 * once per fixed update, before it deactivates the object and fires the finished callback.
 * evaluate gives each point an equal share of t: the first and last shares are straight lines to
 * the neighbouring midpoint, and the rest are quadratic Beziers between midpoints.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BezierPath : MonoBehaviour 
{
	private const string CONTROL_POINT = "ControlPoint";

	[RangeAttribute(0, 1)]
	[SerializeField]
	private float m_t = 0;

	[SerializeField]
	private Vector3[] m_points = null;
	[SerializeField]
	[RangeAttribute(3, 20)]
	private int m_num_points = 3;
	[SerializeField][HideInInspector]
	private List<Transform> m_transforms = null;

	[SerializeField]
	private Transform m_target = null;

	[SerializeField]
	private bool m_look_at_path = false;
	[SerializeField]
	private float m_duration = 0;

	[SerializeField]
	private Vector3 m_jitter_start = MathHelper.VECTOR3_ZERO;
	[SerializeField]
	private Vector3 m_jitter_waypoints = MathHelper.VECTOR3_ZERO;
	
	/// <summary>
	/// Reset to a default Options after every play, so per-play starts, ends and jitter do not
	/// carry over to the next one.
	/// </summary>
	private Options m_options = new Options();

	public void play(Options bezier_params)
	{
		this.gameObject.SetActive(true);
		
		reset_to_beginning(bezier_params);
		StartCoroutine(play_coroutine());
	}

	private IEnumerator play_coroutine()
	{
		Playing = true;
		m_options.execute_on_play_event();

		// Called again now that Playing is true, so start jitter is applied; reset_to_beginning
		// ran it before Playing was set.
		refresh_start();
		apply_waypoint_jitter();

		// Per-second step in t; e.g. Duration 2 gives 0.5, so t reaches 1 after about two seconds,
		// and a zero Duration falls back to one second.
		float dt = 1.0f/((Duration > 0) ? Duration : 1);
		float t = 0;
		do
		{
			evaluate(t);
			t += (Time.deltaTime * dt);
			yield return new WaitForFixedUpdate();
		}
		while(t < 1);
	
		//Had to do this here because if we set the active state off too early the bezier callbacks will not get called causing strange
		//behavior further down the call chain
		evaluate(1.0f);
		this.gameObject.SetActive(false);
		
		Playing = false;
		m_options.execute_on_finished_event();
		
		m_options = new Options();
	}

	/// <summary>
	/// Path points are in this object's local space and are written to the target's localPosition,
	/// so positions line up only when the target shares that parent space.
	/// </summary>
	private void evaluate(float t)
	{
		if(m_target != null)
		{
			Vector3 target_position = MathHelper.VECTOR3_ZERO;
			Vector3 target_direction = MathHelper.VECTOR3_ZERO;
			evaluate(t, out target_position, out target_direction);

			m_target.localPosition = target_position;
			if(m_look_at_path || m_options.look_at_path)
			{
				m_target.rotation = Quaternion.LookRotation(target_direction);
			}
		}
	}

	/// <summary>
	/// Splits t into m_points.Length equal segments: i picks the segment and j is the 0..1 progress
	/// inside it. E.g. with 4 points and t 0.6, raw_t is 2.4, so i is 2 and j is 0.4. At t 1, raw_t
	/// is 4, i clamps to 3 and j is 1, landing on the last point.
	/// </summary>
	private void evaluate(float raw_t, out Vector3 position, out Vector3 direction)
	{
		raw_t *= m_points.Length;
		int i = (int)Mathf.Clamp((float)Mathf.FloorToInt(raw_t), 0, m_points.Length - 1);
		float j = (raw_t - (float)i);

		Vector3 p0 = MathHelper.VECTOR3_ZERO;
		Vector3 p1 = MathHelper.VECTOR3_ZERO;
		Vector3 p2 = MathHelper.VECTOR3_ZERO;

		if(i == 0)
		{
			p0 = m_points[0];
			p2 = ((m_points[1] + m_points[0]) * 0.5f);

			position = Vector3.Lerp(p0, p2, j);
			direction = (p2 - p0);
		}
		else if(i == (m_points.Length - 1))
		{
			int point_index = (m_points.Length - 1);

			p0 = ((m_points[point_index - 1] + m_points[point_index]) * 0.5f);
			p2 = m_points[point_index];

			position = Vector3.Lerp(p0, p2, j);
			direction = (p2 - p0);
		}
		else
		{
			// With end_moves the end point is re-read every frame on the second to last segment,
			// so a moving end Transform is followed until the straight tail starts.
			if(m_options.end_moves && (i == m_num_points - 2))
			{
				refresh_end();
			}

			p0 = ((m_points[i - 1] + m_points[i]) * 0.5f);
			p2 = ((m_points[i + 1] + m_points[i]) * 0.5f);
			p1 = m_points[i];

			position = bezier_interpolate(p0, p2, p1, j);
			direction = bezier_direction(p0, p2, p1, j);
		}
	}
	
	/// <summary>
	/// Expanded derivative of the quadratic Bezier, 2(1-t)(control-start) + 2t(end-control); it is
	/// not normalized because LookRotation only needs its direction.
	/// </summary>
	private Vector3 bezier_direction(Vector3 start, Vector3 end, Vector3 control, float t)
	{        
		return ((((((((2.0f * start) - (4.0f * control)) + (2.0f * end))) * t) + (2.0f * control)) - (2.0f * start)));
	}

	private Vector3 bezier_interpolate(Vector3 start, Vector3 end, Vector3 control, float t)
	{
		float t_inv = 1.0f - t;
		return t_inv * t_inv * start + 2.0f * t_inv * t * control + t * t * end;
	}

	public void reset_to_beginning(Options bezier_params)
	{
		m_options = bezier_params;

		refresh_start();
		refresh_end();

		evaluate(0.0f);
	}

	public void refresh_points()
	{
		m_points = new Vector3[m_num_points];
		for(int i = 0; i < m_num_points; i ++)
		{
			m_transforms[i].localScale = MathHelper.VECTOR3_ONE;
			m_transforms[i].localRotation = MathHelper.QUATERNION_IDENTITY;
			m_points[i] = m_transforms[i].transform.localPosition;
		}
	}

	public void refresh_transforms()
	{
		validate_transforms();

		for(int i = 0; i < m_num_points; i ++)
		{
			m_transforms[i].localScale = MathHelper.VECTOR3_ONE;
			m_transforms[i].localRotation = MathHelper.QUATERNION_IDENTITY;
			m_transforms[i].transform.localPosition = m_points[i];
		}
	}

	public Vector3[] Points
	{
		get { return m_points; }
		set { m_points = value; m_num_points = m_points.Length; refresh_transforms(); }
	}

	public Transform Target
	{
		get { return m_target; }
		set { m_target = value; }
	}

	/// <summary>
	/// Rebuilds the child list only when it is missing or its count differs from m_num_points, so
	/// an unchanged path keeps its children.
	/// </summary>
	public void validate_transforms(bool use_transforms = true)
	{
		if((m_points == null || m_transforms == null) || (m_num_points != m_transforms.Count))
		{
			m_transforms = new List<Transform>();
			m_transforms.AddRange(GetComponentsInChildren<Transform>(true));
			m_transforms.Remove(transform);

			for(int i = 0; i < m_transforms.Count; ++i)
			{
				// Any descendant not named ControlPoint... or lacking a BezierControlPoint is
				// destroyed; destroying a parent also destroys its descendants, which is why null
				// entries are removed afterwards.
				if(m_transforms[i].name.IndexOf(CONTROL_POINT) != 0 || m_transforms[i].GetComponent<BezierControlPoint>() == null)
				{
					DestroyImmediate(m_transforms[i].gameObject);
				}
			}

			m_transforms.RemoveAll(delegate(Transform x)
			{
				return(x == null);
			});

			// Name order gives point order, since new points are named with a two digit index such
			// as ControlPoint03.
			m_transforms.Sort(delegate(Transform x, Transform y)
			{
				return(x.name.CompareTo(y.name));
			});

			// Children past the point count are destroyed and missing ones are created below; e.g.
			// a count of 5 with three children adds ControlPoint03 and ControlPoint04.
			for(int i = m_num_points; i < m_transforms.Count; ++i)
			{
				DestroyImmediate(m_transforms[i].gameObject);
			}
			
			m_transforms.RemoveAll(delegate(Transform x)
			{
				return(x == null);
			});

			for(int i = 0; i < m_num_points; ++i)
			{
				if(i >= m_transforms.Count)
				{
					GameObject new_transform = new GameObject(BezierPath.CONTROL_POINT + i.ToString("00"));
                    new_transform.transform.parent = transform;
                    GameHelper.reset_locals(new_transform.transform);
					BezierControlPoint control_point = new_transform.AddComponent<BezierControlPoint>();
					control_point.BezierPath = this;
					m_transforms.Add(new_transform.transform);
				}
			}
		}
	}

	public void validate_jitter()
	{
		MathHelper.abs(ref m_jitter_start);
		MathHelper.abs(ref m_jitter_waypoints);
	}

	private void apply_waypoint_jitter()
	{
		if(m_jitter_waypoints != MathHelper.VECTOR3_ZERO || m_options.jitter_waypoints != MathHelper.VECTOR3_ZERO)
		{
			// Only interior points jitter; each is first reset from its control transform so
			// offsets do not pile up across plays, and the Options value wins over the serialized
			// one.
			for(int i = 1; i < (m_num_points - 1); i ++)
			{
				m_points[i] = m_transforms[i].transform.localPosition;

				if(m_options.jitter_waypoints != MathHelper.VECTOR3_ZERO)
				{
					MathHelper.jitter(ref m_points[i], m_options.jitter_waypoints);
				}
				else if(m_jitter_waypoints != MathHelper.VECTOR3_ZERO)
				{
					MathHelper.jitter(ref m_points[i], m_jitter_waypoints);
				}
			}
		}
	}

	private void refresh_start()
	{
		if(m_options.start != null)
		{
			if(m_options.start is Transform)
			{
				// The start is given in world space, from a Transform or a boxed Vector3, and
				// converted to this path's local space; any other type is ignored.
				m_points[0] = this.transform.InverseTransformPoint((m_options.start as Transform).position);
			}
			else if(m_options.start is Vector3?)
			{
				Vector3? local_position = (m_options.start as Vector3?);
				m_points[0] = this.transform.InverseTransformPoint((Vector3)local_position);
			}
		}
		
		if(Playing)
		{
			// Without an explicit start, point 0 is reset from its control transform before
			// jittering so repeated plays do not drift.
			if(m_options.start == null && (m_options.jitter_start != MathHelper.VECTOR3_ZERO || m_jitter_start != MathHelper.VECTOR3_ZERO))
			{
				m_points[0] = m_transforms[0].transform.localPosition;
			}

			if(m_options.jitter_start != MathHelper.VECTOR3_ZERO)
			{
				MathHelper.jitter(ref m_points[0], m_options.jitter_start);
			}
			else if(m_jitter_start != MathHelper.VECTOR3_ZERO)
			{
				MathHelper.jitter(ref m_points[0], m_jitter_start);
			}
		}	
	}

	private void refresh_end()
	{
		if(m_options.end != null)
		{
			if(m_options.end is Transform)
			{
				m_points[m_points.Length - 1] = this.transform.InverseTransformPoint((m_options.end as Transform).position);
			}
			else if(m_options.end is Vector3?)
			{
				Vector3? local_position = (m_options.end as Vector3?);
				m_points[m_points.Length - 1] = this.transform.InverseTransformPoint((Vector3)local_position);
			}
		}
	}

	public struct Options
	{
		public object start;
		public object end;

		public Vector3 jitter_start;
		public Vector3 jitter_waypoints;

		public float duration;
		public bool end_moves;
		public bool look_at_path;
		
		[System.NonSerializedAttribute]
		public System.Action on_play_event;
		[System.NonSerializedAttribute]
		public System.Action on_finished_event;
		
		/// <summary>
		/// execute_on_play_event
		/// </summary>
		internal void execute_on_play_event()
		{
			if(on_play_event != null)
			{
				on_play_event();
			}
		}

		/// <summary>
		/// execute_on_finished_event
		/// </summary>
		internal void execute_on_finished_event()
		{
			if(on_finished_event != null)
			{
				on_finished_event();
			}
		}
	}

	public float Duration
	{
		get { return (m_options.duration > 0) ? m_options.duration : m_duration; }
	}

	public bool Playing
	{
		get; private set;
	}
}
