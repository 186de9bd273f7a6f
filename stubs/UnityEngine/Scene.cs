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
		internal static readonly List<Object> s_Doomed = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static IEnumerable<GameObject> Live => s_Objects.Where(g => g.InScene).ToArray();

		// Calls a message method (any visibility); its exception is logged, as Unity does.
		internal static object Call(object target, string name, params object[] args)
		{
			var key = (target.GetType(), name, args.Length);
			if (!s_Methods.TryGetValue(key, out var m))
			{
				for (var x = key.Item1; x != null && m == null; x = x.BaseType)
					m = x.GetMethods(All).FirstOrDefault(i => i.Name == name && i.GetParameters().Length == args.Length);
				s_Methods[key] = m;
			}
			try { return m?.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		// Awake once the behaviour is active in the scene.
		internal static void Wake(MonoBehaviour b, bool active)
		{
			if (active && !b.m_Awake && !b.m_Dead) { b.m_Awake = true; Call(b, "Awake"); }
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
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var go = CloneTree(src, map);
			foreach (var kv in map) if (kv.Key is Component c) CopyFields(c, kv.Value, map);
			go.name = src.name + "(Clone)";
			go.transform.Attach(parent);
			if (parent is null || worldPositionStays) go.transform.position = src.transform.position;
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
				// Components are only marked dead and no OnDestroy message is sent from this
				// method, unlike Unity, which calls OnDestroy on each destroyed MonoBehaviour.
				foreach (var c in go.m_Components) c.m_Dead = true;
				go.transform.Attach(null);
			}
			o.m_Dead = true;
		}
		internal static void EndFrame()
		{
			s_Doomed.ForEach(DestroyNow);
			s_Doomed.Clear();
			Compact();
		}
		internal static void Compact()
		{
			s_Objects.RemoveAll(g => g.m_Dead);
			s_Behaviours.RemoveAll(b => b.m_Dead);
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much game time.
		internal static void Step(Coroutine c)
		{
			if (!c.m_Routine.MoveNext()) c.m_Done = true;
			else if (c.m_Routine.Current is WaitForSeconds w) c.m_Until = Time.time + w.m_Seconds;
		}
		internal static void StepCoroutines()
		{
			foreach (var c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Dead || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; continue; }
				if (c.m_Frame == Time.frameCount || Time.time + 1e-4f < c.m_Until) continue;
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
