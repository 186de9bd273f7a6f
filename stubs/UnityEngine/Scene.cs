// Stand-in for UnityEngine (Unity engine) internals: the scene, life-cycle calls, Instantiate's clone, Destroy, coroutines
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static int s_Loading;
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float time)> s_Doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static IEnumerable<GameObject> Live => s_Objects.Where(g => g.InScene).ToArray();

		internal static MethodInfo Method(Type t, string name, int args)
		{
			if (!s_Methods.TryGetValue((t, name, args), out var m))
			{
				for (var x = t; x != null && m == null; x = x.BaseType)
					m = x.GetMethods(All).FirstOrDefault(i => i.Name == name && i.GetParameters().Length == args);
				s_Methods[(t, name, args)] = m;
			}
			return m;
		}

		// Calls a message method (any visibility); its exception is logged, as Unity does.
		internal static object Call(object target, string name, params object[] args)
		{
			var m = Method(target.GetType(), name, args.Length);
			try { return m?.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		// Awake once the behaviour is active in the scene; OnEnable/OnDisable as its state flips.
		internal static void Wake(MonoBehaviour b, bool active)
		{
			if (b.m_Dead) return;
			if (active && !b.m_Awake) { b.m_Awake = true; Call(b, "Awake"); }
			bool on = active && b.enabled && !b.m_Dead;
			if (on != b.m_OnEnabled) { b.m_OnEnabled = on; Call(b, on ? "OnEnable" : "OnDisable"); }
		}
		internal static void Refresh(GameObject go)
		{
			var p = go.transform.m_Parent;
			if (!go.m_Dead) Walk(go, go.InScene && (p is null || p.gameObject.activeInHierarchy));
		}
		static void Walk(GameObject go, bool up)
		{
			bool active = up && go.m_Active;
			foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour b) Wake(b, active);
			foreach (var t in go.transform.m_Children.ToArray()) Walk(t.gameObject, active);
		}

		// Unity-serialized fields: public or [SerializeField], not [NonSerialized], of a serializable type; base classes too.
		internal static FieldInfo[] Fields(Type type)
		{
			if (!s_Fields.TryGetValue(type, out var fs))
			{
				var list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
					list.AddRange(t.GetFields(All).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType)));
				s_Fields[type] = fs = list.ToArray();
			}
			return fs;
		}
		internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		static bool Serializable(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
			(ElementType(t) is Type e ? Serializable(e) : t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true);
		internal static object MakeList(Type t, Type e, IList<object> items)
		{
			IList l = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
			for (int i = 0; i < items.Count; i++) if (t.IsArray) l[i] = items[i]; else l.Add(items[i]);
			return l;
		}

		// Instantiate: clones the hierarchy, then copies serialized fields, pointing references inside it at the clones.
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) return (Object)original.GetType().GetMethod("MemberwiseClone", All).Invoke(original, null);
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var go = CloneTree(src, map);
			foreach (var kv in map.ToArray()) if (kv.Key is Component c) CopyFields(c, kv.Value, map);
			go.name = src.name + "(Clone)";
			var t = go.transform;
			t.localPosition = parent is null || worldPositionStays ? src.transform.position : src.transform.localPosition;
			if (!(parent is null)) { t.Attach(parent); if (worldPositionStays) t.position = src.transform.position; }
			Refresh(go);
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { m_Active = src.m_Active };
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.m_Components.Skip(1)) map[c] = go.Add((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (var ch in src.transform.m_Children) CloneTree(ch.gameObject, map).transform.Attach(go.transform);
			return go;
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map));
		}
		static object Copy(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: case ValueType _: return v;
				case IList l: return MakeList(v.GetType(), ElementType(v.GetType()), l.Cast<object>().Select(x => Copy(x, map)).ToList());
				default:
					var n = Activator.CreateInstance(v.GetType(), true);
					CopyFields(v, n, map);
					return n;
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.m_Dead) return;
			if (o is GameObject go)
			{
				foreach (var t in go.transform.m_Children.ToArray()) DestroyNow(t.gameObject);
				foreach (var c in go.m_Components.ToArray()) Kill(c);
				go.transform.Attach(null);
			}
			else if (o is Component c && !(c is Transform)) { Kill(c); c.gameObject.m_Components.Remove(c); }
			o.m_Dead = true;
		}
		static void Kill(Component c)
		{
			if (c is MonoBehaviour b)
			{
				if (b.m_OnEnabled) { b.m_OnEnabled = false; Call(b, "OnDisable"); }
				if (b.m_Awake) Call(b, "OnDestroy");
			}
			c.m_Dead = true;
		}
		internal static void EndFrame()
		{
			foreach (var d in s_Doomed.ToArray())
				if (d.time <= Time.time + 1e-4f) { s_Doomed.Remove(d); DestroyNow(d.obj); }
			Compact();
		}
		internal static void Compact()
		{
			s_Objects.RemoveAll(g => g.m_Dead);
			s_Behaviours.RemoveAll(b => b.m_Dead);
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds game time, an IEnumerator or Coroutine its end.
		internal static void Step(Coroutine c)
		{
			while (c.m_Stack.Count > 0)
			{
				var e = c.m_Stack.Peek();
				if (!e.MoveNext()) { c.m_Stack.Pop(); continue; }
				switch (e.Current)
				{
					case WaitForSeconds w: c.m_Until = Time.time + w.m_Seconds; return;
					case IEnumerator n: c.m_Stack.Push(n); continue;
					case Coroutine w: c.m_Wait = w; return;
					default: return;
				}
			}
			c.m_Done = true;
		}
		internal static void StepCoroutines()
		{
			foreach (var c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Dead || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; continue; }
				if (c.m_Frame == Time.frameCount || Time.time + 1e-4f < c.m_Until || (c.m_Wait != null && !c.m_Wait.m_Done)) continue;
				c.m_Wait = null;
				try { Step(c); }
				catch (Exception e) { c.m_Done = true; Debug.LogException(e); }
			}
		}

		// PATH `A/B/C`: A anywhere in the scene (breadth-first, active objects first), then children by name.
		internal static GameObject Find(string path, bool activeOnly)
		{
			var names = path.Split('/');
			GameObject hit = null;
			for (int pass = 0; pass < (activeOnly ? 1 : 2) && hit is null; pass++)
			{
				var queue = new Queue<GameObject>(Live.Where(g => g.transform.m_Parent is null));
				while (queue.Count > 0 && hit is null)
				{
					var g = queue.Dequeue();
					if (g.name == names[0] && (pass == 1 || g.activeInHierarchy)) hit = g;
					foreach (var t in g.transform.m_Children) queue.Enqueue(t.gameObject);
				}
			}
			foreach (var n in names.Skip(1))
				hit = hit?.transform.m_Children.Select(t => t.gameObject).Where(g => g.name == n && (g.m_Active || !activeOnly)).OrderBy(g => !g.m_Active).FirstOrDefault();
			return hit;
		}
	}
}
