// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject:
// objects, components, active state, messages by name, coroutines, Invoke, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public partial class Object
	{
		static int s_next_id = 1;
		internal bool m_destroyed;
		internal bool m_dont_destroy;
		int m_id = s_next_id++;
		string m_name;

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_destroyed); }

		static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(b, null)) return !alive(a);
			if (ReferenceEquals(a, null)) return !alive(b);
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return alive(o); }

		public static Object Instantiate(Object original) { return Cloner.clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.clone(original, parent); }
		/// <summary>
		/// The world_stays argument is ignored here, and the copy is simply handed to the parent,
		/// unlike Unity, where it decides whether the copy keeps its world position or its local
		/// one under the new parent.
		/// </summary>
		public static Object Instantiate(Object original, Transform parent, bool world_stays) { return Cloner.clone(original, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Cloner.clone(original, null);
			Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			Object o = Instantiate(original, position, rotation);
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			t.SetParent(parent, true);
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		/// <summary>
		/// As in the non-generic form above, world_stays is ignored here, while Unity uses it to
		/// choose between keeping world and local placement.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool world_stays) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!alive(obj)) return;
			if (t > 0f) { Engine.schedule(t, () => Destroy(obj)); return; }
			Engine.queue_destroy(obj);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// The allow_assets flag is ignored in this stub, so an asset is destroyed like any object,
		/// unlike Unity, which refuses to destroy an asset unless allowDestroyingAssets is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allow_assets) { if (alive(obj)) Engine.destroy_now(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_dont_destroy = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.scene_objects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.m_components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			// As in Unity, the array is of the type asked for (callers cast it: `as GameObject[]`).
			if (!typeof(Object).IsAssignableFrom(type)) return found.ToArray();
			Object[] typed = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(typed);
			return typed;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public partial class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public partial class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_active_self = true;
		internal bool m_is_asset;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_is_asset = Engine.s_building_asset;
			m_transform = new Transform();
			attach(m_transform);
			Engine.register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return m_active_self; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_is_asset) return false;
				Transform p = transform.parent;
				return m_active_self && (p == null || p.gameObject.activeInHierarchy);
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool isStatic { get; set; }

		public void SetActive(bool value)
		{
			if (m_active_self == value) return;
			bool was = activeInHierarchy;
			m_active_self = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.on_active_changed(this, now);
		}
		public void SetActiveRecursively(bool value)
		{
			foreach (Transform t in transform.all_descendants()) t.gameObject.m_active_self = value;
			SetActive(value);
		}
		public bool CompareTag(string t) { return tag == t; }

		internal void attach(Component c)
		{
			c.m_game_object = this;
			if (c.name == null) { }
			m_components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			attach(c);
			Engine.on_component_added(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (rt != null && GetComponent(rt) == null && !rt.IsAbstract) AddComponent(rt);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		public Component[] GetComponentsInChildren(Type type, bool include_inactive = false)
		{
			List<Component> list = new List<Component>();
			foreach (Transform t in transform.self_and_descendants())
				if (include_inactive || t.gameObject.activeInHierarchy || m_is_asset) list.AddRange(t.gameObject.GetComponents(type));
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool include_inactive = false) { return GetComponentsInChildren(typeof(T), include_inactive).Cast<T>().ToArray(); }
		public void GetComponentsInChildren<T>(bool include_inactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(include_inactive)); }
		public Component GetComponentInChildren(Type type, bool include_inactive = false) { return GetComponentsInChildren(type, include_inactive).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool include_inactive = false) { return (T)(object)GetComponentInChildren(typeof(T), include_inactive); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parent) { Component c = t.gameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		/// <summary>
		/// The include_inactive argument is ignored in this stub, so components on inactive parents
		/// are returned too, unlike Unity, which skips inactive objects when includeInactive is
		/// false.
		/// </summary>
		public Component[] GetComponentsInParent(Type type, bool include_inactive = false)
		{
			List<Component> list = new List<Component>();
			for (Transform t = transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents(type));
			return list.ToArray();
		}
		public T[] GetComponentsInParent<T>(bool include_inactive = false) { return GetComponentsInParent(typeof(T), include_inactive).Cast<T>().ToArray(); }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		/// <summary>
		/// In this stub the receivers are called whether or not the object is active, unlike Unity,
		/// where messages are not sent to inactive objects.
		/// </summary>
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed && Messages.send((MonoBehaviour)c, method, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}
		/// <summary>
		/// The options argument is ignored in this stub, and each level is sent
		/// DontRequireReceiver, so no error is logged when nothing answers, unlike Unity, which
		/// logs one under RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
		/// <summary>
		/// The options argument is ignored here as well, and each object is sent
		/// DontRequireReceiver, so a message nobody answers logs nothing, while Unity logs an error
		/// under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			foreach (Transform t in transform.self_and_descendants())
				if (t.gameObject.activeInHierarchy) t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Engine.scene_objects().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
				{
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.scene_objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.scene_objects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.scene_objects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
		/// <summary>
		/// This stub gives an empty GameObject named after the primitive type, unlike Unity, which
		/// adds a mesh filter, a mesh renderer and a matching collider.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }
	}

	public partial class Component : Object
	{
		internal GameObject m_game_object;
		internal bool m_awoken;

		public GameObject gameObject { get { return m_game_object; } }
		public Transform transform { get { return m_game_object.transform; } }
		public override string name { get { return m_game_object != null ? m_game_object.name : base.name; } set { if (m_game_object != null) m_game_object.name = value; else base.name = value; } }
		public string tag { get { return m_game_object.tag; } set { m_game_object.tag = value; } }
		public bool CompareTag(string t) { return m_game_object.tag == t; }

		public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }
		public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_game_object.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_game_object.GetComponents(type); }
		public T[] GetComponents<T>() { return m_game_object.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { m_game_object.GetComponents(results); }
		public Component GetComponentInChildren(Type type, bool include_inactive = false) { return m_game_object.GetComponentInChildren(type, include_inactive); }
		public T GetComponentInChildren<T>(bool include_inactive = false) { return m_game_object.GetComponentInChildren<T>(include_inactive); }
		public Component[] GetComponentsInChildren(Type type, bool include_inactive = false) { return m_game_object.GetComponentsInChildren(type, include_inactive); }
		public T[] GetComponentsInChildren<T>(bool include_inactive = false) { return m_game_object.GetComponentsInChildren<T>(include_inactive); }
		public void GetComponentsInChildren<T>(bool include_inactive, List<T> results) { m_game_object.GetComponentsInChildren(include_inactive, results); }
		public Component GetComponentInParent(Type type) { return m_game_object.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return m_game_object.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool include_inactive = false) { return m_game_object.GetComponentsInParent<T>(include_inactive); }

		public void SendMessage(string method) { m_game_object.SendMessage(method); }
		public void SendMessage(string method, object value) { m_game_object.SendMessage(method, value); }
		public void SendMessage(string method, SendMessageOptions options) { m_game_object.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { m_game_object.SendMessage(method, value, options); }
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_game_object.SendMessageUpwards(method, value, options); }
		public void BroadcastMessage(string method) { m_game_object.BroadcastMessage(method); }
		public void BroadcastMessage(string method, object value) { m_game_object.BroadcastMessage(method, value); }
		public void BroadcastMessage(string method, SendMessageOptions options) { m_game_object.BroadcastMessage(method, options); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options) { m_game_object.BroadcastMessage(method, value, options); }
	}

	public partial class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour && gameObject != null && gameObject.activeInHierarchy && m_awoken)
					Messages.send((MonoBehaviour)this, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_started;
		public bool useGUILayout { get; set; } = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.start_coroutine(this, routine); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			object r = Messages.call(this, method, value);
			return r is IEnumerator ? StartCoroutine((IEnumerator)r) : null;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.stop_coroutines(this, c => c.m_root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.stop_coroutines(this, c => c == routine); }
		public void StopCoroutine(string method) { Engine.stop_coroutines(this, c => c.m_method == method); }
		public void StopAllCoroutines() { Engine.stop_coroutines(this, c => true); }

		public void Invoke(string method, float time) { Engine.add_invoke(this, method, time, -1f); }
		public void InvokeRepeating(string method, float time, float rate) { Engine.add_invoke(this, method, time, rate); }
		public void CancelInvoke() { Engine.cancel_invoke(this, null); }
		public void CancelInvoke(string method) { Engine.cancel_invoke(this, method); }
		public bool IsInvoking() { return Engine.is_invoking(this, null); }
		public bool IsInvoking(string method) { return Engine.is_invoking(this, method); }
	}

	// Calls the engine's messages by name, as Unity does (private methods too, with no or one argument).
	public static class Messages
	{
		static Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();

		public static MethodInfo find(Type type, string method)
		{
			MethodInfo m;
			if (s_cache.TryGetValue((type, method), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == method && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			s_cache[(type, method)] = m;
			return m;
		}

		public static object call(MonoBehaviour target, string method, object value)
		{
			MethodInfo m = find(target.GetType(), method);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		public static bool send(MonoBehaviour target, string method, object value)
		{
			MethodInfo m = find(target.GetType(), method);
			if (m == null) return false;
			object r = call(target, method, value);
			if (r is IEnumerator && !target.m_destroyed) Engine.start_coroutine(target, (IEnumerator)r);
			return true;
		}
	}
}
