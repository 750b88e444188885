// The engine's host part of the UnityEngine stand-in: the object registry, the frame loop with Unity's messages,
// coroutines, Invoke, deferred Destroy and scene loading through the scenes the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class CustomYieldInstruction : YieldInstruction, IEnumerator
	{
		public virtual bool keepWaiting { get { return false; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float m_seconds; public WaitForSeconds(float seconds) { m_seconds = seconds; } }
	public sealed class WaitForSecondsRealtime : YieldInstruction { internal float m_seconds; public WaitForSecondsRealtime(float seconds) { m_seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_method;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_wait_until;
		internal bool m_done;
	}

	public partial class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Before the load completes, this stub reports 0.9 at once; Unity's progress rises from 0
		/// while the scene loads and stops at 0.9 only while activation is held back.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public static class Engine
	{
		public const float FRAME_STEP = 1f / 30f;

		internal static bool s_building_asset;
		static List<GameObject> s_objects = new List<GameObject>();
		static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<Object> s_destroy_queue = new List<Object>();
		static List<(float time, Action action)> s_scheduled = new List<(float, Action)>();
		class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float rate; }
		static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static int s_defer_awake;
		static List<Component> s_deferred = new List<Component>();

		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static List<string> s_scene_order = new List<string>();
		static string s_pending_scene;
		static AsyncOperation s_pending_op;

		public static string LoadedScene { get; private set; } = "";
		public static bool QuitRequested { get; internal set; }

		// The host's part: scenes, frames, reset.
		public static void register_scene(string name, Action build) { if (!s_scenes.ContainsKey(name)) s_scene_order.Add(name); s_scenes[name] = build; }
		public static int scene_index(string name) { return s_scene_order.IndexOf(name); }
		public static string scene_name(int index) { return index >= 0 && index < s_scene_order.Count ? s_scene_order[index] : null; }
		public static bool has_scene(string name) { return s_scenes.ContainsKey(name); }

		public static void reset()
		{
			// Objects go as at the end of a run: OnDisable and OnDestroy, so the game's listeners unsubscribe.
			foreach (GameObject go in s_objects.Where(g => g.transform.parent == null).ToList())
				try { destroy_now(go); } catch (Exception e) { Debug.LogException(e); }
			foreach (GameObject go in s_objects.ToList()) go.m_destroyed = true;
			foreach (MonoBehaviour b in s_behaviours) b.m_destroyed = true;
			s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_destroy_queue.Clear(); s_scheduled.Clear(); s_invokes.Clear();
			s_deferred.Clear(); s_defer_awake = 0; s_scenes.Clear(); s_scene_order.Clear(); s_pending_scene = null; s_pending_op = null;
			LoadedScene = ""; QuitRequested = false;
			Time.reset(); Input.reset(); Resources.clear_cache(); Random.seed = 1;
		}

		// Builds objects as a scene would hold them: their fields are filled before Awake runs.
		public static void build(Action build)
		{
			s_defer_awake++;
			try { build(); }
			finally
			{
				if (s_defer_awake == 1)
				{
					foreach (Component c in s_deferred.ToList()) Placeholders.fill(c, 0);
					List<Component> list = s_deferred.ToList(); s_deferred.Clear();
					s_defer_awake = 0;
					foreach (Component c in list) if (!c.m_destroyed && c.gameObject.activeInHierarchy) awake(c);
				}
				else s_defer_awake--;
			}
		}

		public static void load_scene(string name)
		{
			if (!s_scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered."); return; }
			foreach (GameObject go in s_objects.Where(g => g.transform.parent == null && !g.m_dont_destroy && !g.m_is_asset).ToList()) destroy_now(go);
			LoadedScene = name;
			Time.on_level_loaded();
			build(s_scenes[name]);
			foreach (MonoBehaviour b in s_behaviours.ToList()) if (!b.m_destroyed && b.gameObject.activeInHierarchy) Messages.send(b, "OnLevelWasLoaded", scene_index(name));
		}

		internal static AsyncOperation request_scene(string name)
		{
			s_pending_scene = name;
			s_pending_op = new AsyncOperation();
			return s_pending_op;
		}

		internal static void register(GameObject go) { s_objects.Add(go); }
		internal static IEnumerable<GameObject> scene_objects() { return s_objects.Where(g => !g.m_destroyed && !g.m_is_asset).ToList(); }

		internal static void on_component_added(Component c)
		{
			if (c is MonoBehaviour) s_behaviours.Add((MonoBehaviour)c);
			if (c.gameObject.m_is_asset || s_defer_awake > 0) { if (!c.gameObject.m_is_asset) s_deferred.Add(c); return; }
			if (c.gameObject.activeInHierarchy) awake(c);
		}

		internal static void awake(Component c)
		{
			if (c.m_awoken || c.m_destroyed) return;
			c.m_awoken = true;
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			Messages.send(b, "Awake", null);
			if (!b.m_destroyed && b.m_enabled && b.gameObject.activeInHierarchy) Messages.send(b, "OnEnable", null);
		}

		internal static void on_active_changed(GameObject go, bool active)
		{
			foreach (Transform t in go.transform.self_and_descendants().ToList())
			{
				if (t.gameObject != go && !t.gameObject.m_active_self) continue;
				foreach (Component c in t.gameObject.m_components.ToList())
				{
					if (!(c is MonoBehaviour) || c.m_destroyed) continue;
					MonoBehaviour b = (MonoBehaviour)c;
					if (active)
					{
						if (s_defer_awake > 0 && !b.m_awoken) continue;
						if (!b.m_awoken) awake(b); else if (b.m_enabled) Messages.send(b, "OnEnable", null);
					}
					else
					{
						if (b.m_awoken && b.m_enabled) Messages.send(b, "OnDisable", null);
						stop_coroutines(b, x => true);
					}
				}
			}
		}

		internal static void queue_destroy(Object o) { if (!s_destroy_queue.Contains(o)) s_destroy_queue.Add(o); }

		internal static void destroy_now(Object o)
		{
			if (o == null) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToList()) destroy_now(child.gameObject);
				foreach (Component c in go.m_components.ToList()) destroy_component(c);
				go.m_destroyed = true;
				if (go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
				s_objects.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp is Transform) { destroy_now(comp.gameObject); return; }
			if (comp != null) { destroy_component(comp); comp.gameObject.m_components.Remove(comp); return; }
			o.m_destroyed = true;
		}

		static void destroy_component(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.m_awoken && !b.m_destroyed)
			{
				if (b.m_enabled && b.gameObject.activeInHierarchy) Messages.send(b, "OnDisable", null);
				Messages.send(b, "OnDestroy", null);
			}
			c.m_destroyed = true;
			if (b != null) { s_behaviours.Remove(b); stop_coroutines(b, x => true); cancel_invoke(b, null); }
		}

		internal static void schedule(float delay, Action action) { s_scheduled.Add((Time.time + delay, action)); }

		// Coroutines
		internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { m_owner = owner, m_root = routine, m_method = routine.GetType().Name.Split('>')[0].TrimStart('<') };
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			step(c);
			return c;
		}

		internal static void stop_coroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_coroutines.Where(x => x.m_owner == (object)owner && which(x)).ToList()) { c.m_done = true; s_coroutines.Remove(c); }
		}

		static bool ready(Coroutine c, bool end_of_frame)
		{
			object w = c.m_wait;
			if (w is WaitForEndOfFrame) return end_of_frame;
			if (end_of_frame) return false;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= c.m_wait_until;
			if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.m_wait_until;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			// A coroutine that yields WaitForFixedUpdate, or any value not matched above, resumes
			// on the next normal pass after Update, whereas Unity resumes WaitForFixedUpdate right
			// after FixedUpdate.
			return true;
		}

		static void step(Coroutine c)
		{
			while (!c.m_done)
			{
				if (c.m_owner.m_destroyed) { finish(c); return; }
				IEnumerator e = c.m_stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); finish(c); return; }
				if (!more)
				{
					c.m_stack.Pop();
					if (c.m_stack.Count == 0) { finish(c); return; }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.m_stack.Push((IEnumerator)y); continue; }
				if (y is CustomYieldInstruction) { c.m_stack.Push((IEnumerator)y); y = null; }
				c.m_wait = y;
				if (y is WaitForSeconds) c.m_wait_until = Time.time + ((WaitForSeconds)y).m_seconds;
				if (y is WaitForSecondsRealtime) c.m_wait_until = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).m_seconds;
				return;
			}
		}

		static void finish(Coroutine c) { c.m_done = true; s_coroutines.Remove(c); }

		static void run_coroutines(bool end_of_frame)
		{
			foreach (Coroutine c in s_coroutines.ToList())
				if (!c.m_done && s_coroutines.Contains(c) && ready(c, end_of_frame)) step(c);
		}

		// Invoke
		internal static void add_invoke(MonoBehaviour target, string method, float time, float rate) { s_invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, rate = rate }); }
		internal static void cancel_invoke(MonoBehaviour target, string method) { s_invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method)); }
		internal static bool is_invoking(MonoBehaviour target, string method) { return s_invokes.Any(i => i.target == (object)target && (method == null || i.method == method)); }

		static bool live(MonoBehaviour b) { return !b.m_destroyed && b.m_enabled && b.gameObject != null && b.gameObject.activeInHierarchy; }

		// One frame, in Unity's order.
		public static void frame()
		{
			Time.advance();
			foreach (MonoBehaviour b in s_behaviours.ToList())
				if (live(b) && b.m_awoken && !b.m_started) { b.m_started = true; Messages.send(b, "Start", null); }
			// FixedUpdate is sent exactly once per frame() here, after Start and before Update,
			// whereas Unity calls it zero, one or several times per frame to keep pace with its
			// fixed timestep.
			foreach (MonoBehaviour b in s_behaviours.ToList()) if (live(b) && b.m_started) Messages.call(b, "FixedUpdate", null);
			Input.begin_frame_events();
			foreach (MonoBehaviour b in s_behaviours.ToList()) if (live(b) && b.m_started) Messages.call(b, "Update", null);
			foreach (InvokeEntry i in s_invokes.Where(x => x.time <= Time.time).ToList())
			{
				if (i.rate > 0f) i.time += Math.Max(i.rate, 0.0001f); else s_invokes.Remove(i);
				if (!i.target.m_destroyed) Messages.send(i.target, i.method, null);
			}
			foreach (var s in s_scheduled.Where(x => x.time <= Time.time).ToList()) { s_scheduled.Remove(s); s.action(); }
			run_coroutines(false);
			foreach (MonoBehaviour b in s_behaviours.ToList()) if (live(b) && b.m_started) Messages.call(b, "LateUpdate", null);
			run_coroutines(true);
			Input.end_frame();
			foreach (Object o in s_destroy_queue.ToList()) { s_destroy_queue.Remove(o); destroy_now(o); }
			// A requested scene is swapped in all at once, at the end of the first frame() that
			// reaches this check with allowSceneActivation true, and only then is isDone set;
			// Unity loads it in the background over several frames.
			if (s_pending_scene != null && s_pending_op.allowSceneActivation)
			{
				string name = s_pending_scene; AsyncOperation op = s_pending_op;
				s_pending_scene = null; s_pending_op = null;
				load_scene(name);
				op.isDone = true;
			}
		}

		public static void run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) frame(); }

		// Sends an application message (OnApplicationPause, OnApplicationQuit, ...) to every live behaviour.
		public static void broadcast(string method, object value)
		{
			foreach (MonoBehaviour b in s_behaviours.ToList()) if (!b.m_destroyed && b.m_awoken && b.gameObject.activeInHierarchy) Messages.send(b, method, value);
		}
	}
}
