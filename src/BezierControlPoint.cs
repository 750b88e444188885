/*
 * Tags a path control point and links back to its BezierPath.
 */
using UnityEngine;

public class BezierControlPoint : MonoBehaviour {
	
	[SerializeField][HideInInspector]
	private BezierPath m_bezier_path;
	public BezierPath BezierPath
	{
		get { return m_bezier_path; }
		set { m_bezier_path = value; }
	}
}
