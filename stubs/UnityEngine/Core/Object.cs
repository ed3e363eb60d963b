// Stand-in for Unity's UnityEngine.Object: names, Unity's null meaning of destroyed objects, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Object
	{
		static int nextId = 1;
		int id = nextId++;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value ?? ""; } }
		public int GetInstanceID() { return id; }
		internal bool IsAlive { get { return !destroyed; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			// A call on a child object marks the whole hierarchy's root to be kept. Unity only
			// honours DontDestroyOnLoad for root objects or components on them, and otherwise just
			// logs a warning.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type t)
		{
			var list = new List<Object>();
			foreach (var go in GameObject.AllInScene())
			{
				if (!go.activeInHierarchy) continue;
				if (t.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.components) if (t.IsInstanceOfType(c) && c) list.Add(c);
			}
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, position, rotation); }
		public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, position, rotation); }

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				// An object that is neither a GameObject nor a Component gets a shallow memberwise
				// copy, so arrays and lists are shared with the original. Unity serialises such an
				// object into separate copies.
				var copy = (Object)original.MemberwiseClone();
				copy.id = nextId++;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Engine.building++;
			try
			{
				root = CopyTree(srcGo, map);
				foreach (var pair in map.ToList()) if (pair.Value is Component) CopyFields(pair.Key, pair.Value, map);
				root.name = srcGo.name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, worldStays);
				if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
			}
			finally { Engine.building--; }
			Engine.Awaken(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.transform.GetType() == typeof(Transform) ? Type.EmptyTypes : new[] { src.transform.GetType() });
			go.tag = src.tag; go.layer = src.layer; go.activeSelfField = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			var t = go.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = go.AddComponent(c.GetType());
				map[c] = nc;
			}
			foreach (var child in src.transform.children.ToList())
			{
				var cgo = CopyTree(child.gameObject, map);
				cgo.transform.SetParent(t, false);
			}
			return go;
		}

		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		// Copies a component's state as Unity's serialisation does: built-in components whole, scripts their serialised fields.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).enabledField = ((Behaviour)src).enabledField;
			for (var type = src.GetType(); type != null && !coreTypes.Contains(type); type = type.BaseType)
			{
				bool builtin = type.Assembly == engineAssembly;
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!builtin && !IsSerialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) return false;
			var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType);
			// Any type that .NET marks serialisable counts here, such as Dictionary, though Unity
			// does not serialise dictionaries. Only the element of a one-level array or List is
			// checked.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == engineAssembly || t.IsSerializable;
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object) { object m; return map.TryGetValue(v, out m) ? m : v; }
			// a listener on an object inside the copy goes to that object's copy, as Unity's saved listeners do
			if (v is Delegate) { var d = (Delegate)v; object t; return d.Target != null && map.TryGetValue(d.Target, out t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : v; }
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			var type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			if (type.IsValueType || !(type.IsSerializable || type.Assembly == engineAssembly)) return v;
			object c;
			// An object reached twice is copied once and stays shared, and null stays null.
			// Unity's inline serialisation gives each field its own copy and fills null fields of
			// serialisable classes with new instances. Boxed structs are returned as they are, so
			// reference fields inside them stay shared.
			if (map.TryGetValue(v, out c)) return c;
			c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			map[v] = c;
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsPrimitive) f.SetValue(c, CopyValue(f.GetValue(v), map));
			return c;
		}
	}

}
