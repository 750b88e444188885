// Part of the UnityEngine stand-in: Instantiate's copy of an object tree (serialized fields, references inside the tree
// re-pointed to the copies), and the blank placeholders that fill references only an asset or a scene would set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static IEnumerable<FieldInfo> serialized_fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.Name.Contains("<"))
						yield return f;
		}

		internal static Object clone(Object original, Transform parent)
		{
			if (original is ScriptableObject)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				foreach (FieldInfo f in serialized_fields(original.GetType())) f.SetValue(copy, copy_value(f.GetValue(original), null, 0));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			bool was_asset = Engine.s_building_asset;
			Engine.s_building_asset = true;
			GameObject root;
			try { root = copy_tree(source, map, pairs); }
			finally { Engine.s_building_asset = was_asset; }
			root.name = source.name + "(Clone)";
			foreach (var (from, to) in pairs)
				foreach (FieldInfo f in serialized_fields(from.GetType())) f.SetValue(to, copy_value(f.GetValue(from), map, 0));
			foreach (var (from, to) in pairs) if (from is Behaviour) ((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
			Transform t = root.transform;
			t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; t.localScale = source.transform.localScale;
			foreach (Transform x in t.self_and_descendants()) x.gameObject.m_is_asset = false;
			if (parent != null) t.SetParent(parent, false);
			foreach (Transform x in t.self_and_descendants().ToList())
				foreach (Component c in x.gameObject.m_components.ToList())
					if (x.gameObject.activeInHierarchy) Engine.awake(c);
			return original is GameObject ? root : map[original];
		}

		static GameObject copy_tree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag; copy.layer = source.layer; copy.m_active_self = source.m_active_self;
			map[source] = copy;
			foreach (Component c in source.m_components)
			{
				if (c.m_destroyed) continue;
				Component n = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
				map[c] = n;
				if (!(c is Transform)) pairs.Add((c, n));
			}
			foreach (Transform child in source.transform.m_children)
			{
				GameObject cc = copy_tree(child.gameObject, map, pairs);
				cc.transform.SetParent(copy.transform, false);
				cc.transform.localPosition = child.localPosition; cc.transform.localRotation = child.localRotation; cc.transform.localScale = child.localScale;
			}
			return copy;
		}

		static object copy_value(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object)
			{
				Object o;
				return map != null && map.TryGetValue((Object)value, out o) ? o : value;
			}
			if (depth > 8) return value;
			if (value is Array)
			{
				Array a = (Array)value;
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(copy_value(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object x in (IList)value) n.Add(copy_value(x, map, depth + 1));
				return n;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && type.Namespace == null)
			{
				object n = type.IsValueType ? value : Activator.CreateInstance(type, true);
				foreach (FieldInfo f in serialized_fields(type)) f.SetValue(n, copy_value(f.GetValue(value), map, depth + 1));
				return n;
			}
			return value;
		}
	}

	// Blank placeholders for the references that only an asset or a scene would fill (labels, sprites, child widgets,
	// art and sound), and empty strings, arrays, lists and serializable classes where Unity's serializer gives them.
	// A singleton's type is never placed: there is one of each, which the scene or the code makes. A reference to one of
	// the game's own objects that the scene holds points at it.
	public static class Placeholders
	{
		public const int MAX_DEPTH = 2;

		static bool is_singleton(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.IsGenericType && t.Name.StartsWith("MonoBehaviourSingleton")) return true;
			return false;
		}

		public static void fill(Component c, int depth)
		{
			if (c == null || c is Transform) return;
			foreach (FieldInfo f in Cloner.serialized_fields(c.GetType()))
			{
				if (f.GetValue(c) != null && !(f.GetValue(c) is Object && !(Object)f.GetValue(c))) continue;
				object v = make(f.FieldType, f.Name, c.transform, depth);
				if (v != null) f.SetValue(c, v);
			}
		}

		static object make(Type type, string field, Transform parent, int depth)
		{
			// As Unity's serializer leaves them: no null string, array, list or serializable class.
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (!typeof(Object).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && depth < 4)
			{
				object o = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in Cloner.serialized_fields(type))
					if (f.GetValue(o) == null) { object v = make(f.FieldType, f.Name, parent, depth + 1); if (v != null && !(v is Object)) f.SetValue(o, v); }
				return o;
			}
			if (type == typeof(GameObject))
			{
				GameObject go = new GameObject(field);
				go.transform.SetParent(parent, false);
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || depth >= MAX_DEPTH || is_singleton(type) || type.IsGenericTypeDefinition) return null;
				bool own_class = type.Assembly != typeof(Object).Assembly;
				if (own_class)
				{
					// A reference to one of the game's own objects that the scene already holds points at it; others are
					// made only for the object's own fields, not deeper, so no stray controller runs.
					Object existing = Object.FindObjectOfType(type);
					if (existing != null && !((Component)existing).transform.IsChildOf(parent.root)) return existing;
					if (depth > 0) return null;
				}
				GameObject go = new GameObject(field);
				go.transform.SetParent(parent, false);
				if (type == typeof(Transform)) return go.transform;
				Component comp = go.AddComponent(type);
				fill(comp, depth + 1);
				return comp;
			}
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(Object).Assembly && !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Object o = (Object)Activator.CreateInstance(type, true);
				o.name = field;
				return o;
			}
			return null;
		}
	}
}
