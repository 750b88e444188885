// Stand-in for Unity's Transform: hierarchy, local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public partial class Transform : Component, IEnumerable
	{
		Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		Vector3 m_local_position = Vector3.zero;
		Quaternion m_local_rotation = Quaternion.identity;
		Vector3 m_local_scale = Vector3.one;

		public bool hasChanged { get; set; }
		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

		internal IEnumerable<Transform> all_descendants()
		{
			foreach (Transform c in m_children.ToList()) { yield return c; foreach (Transform d in c.all_descendants()) yield return d; }
		}
		internal IEnumerable<Transform> self_and_descendants() { yield return this; foreach (Transform t in all_descendants()) yield return t; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool world_position_stays)
		{
			if (p == m_parent) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) { p.m_children.Add(this); if (p.gameObject.m_is_asset) gameObject.m_is_asset = true; }
			if (world_position_stays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_local_scale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
			bool now = gameObject.activeInHierarchy;
			if (was != now) Engine.on_active_changed(gameObject, now);
		}
		static float div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return this;
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (Transform c in m_children.ToList()) c.SetParent(null, true); }
		/// <summary>
		/// A root returns 0 and SetSiblingIndex ignores roots, while Unity orders root objects
		/// within their scene.
		/// </summary>
		public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
		public void SetSiblingIndex(int i) { if (m_parent == null) return; m_parent.m_children.Remove(this); m_parent.m_children.Insert(Mathf.Clamp(i, 0, m_parent.m_children.Count), this); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Vector3 localPosition { get { return m_local_position; } set { m_local_position = value; hasChanged = true; } }
		public Quaternion localRotation { get { return m_local_rotation; } set { m_local_rotation = value; hasChanged = true; } }
		public Vector3 localScale { get { return m_local_scale; } set { m_local_scale = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return m_local_rotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Scales multiply axis by axis without regard to rotation, so under a rotated parent with
		/// uneven scale this can differ from Unity's lossyScale.
		/// </summary>
		public Vector3 lossyScale { get { return m_parent == null ? m_local_scale : Vector3.Scale(m_parent.lossyScale, m_local_scale); } }
		public Vector3 position
		{
			get { return m_parent == null ? m_local_position : m_parent.TransformPoint(m_local_position); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_local_rotation : m_parent.rotation * m_local_rotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale; Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(div(v.x, s.x), div(v.y, s.y), div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 TransformVector(Vector3 v) { return rotation * Vector3.Scale(lossyScale, v); }

		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space space) { Translate(new Vector3(x, y, z), space); }
		public void Translate(Vector3 t, Space space) { position += space == Space.Self ? TransformDirection(t) : t; }
		public void Translate(Vector3 t, Transform relative) { position += relative != null ? relative.TransformDirection(t) : t; }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space space) { Rotate(new Vector3(x, y, z), space); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space space)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (space == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 up) { LookAt(target.position, up); }
		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 up) { Vector3 d = target - position; if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, up); }
	}
}
