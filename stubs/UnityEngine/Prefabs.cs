// Stand-in for UnityEngine.Resources and Unity's serialized prefabs: Resources/<path>.json prefab files and text assets
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		public static T Load<T>(string path) where T : Object => Load(path) as T;
		public static Object Load(string path)
		{
			if (s_Cache.TryGetValue(path, out var o)) return o;
			var f = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(f + ".json"))
			{
				Scene.s_Loading++;
				try { o = Node(JsonDocument.Parse(File.ReadAllText(f + ".json")).RootElement, null, Path.GetFileName(path)); }
				finally { Scene.s_Loading--; }
			}
			else if (new[] { ".txt", ".csv" }.Select(e => f + e).FirstOrDefault(File.Exists) is string file)
				o = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			if (!(o is null)) s_Cache[path] = o;
			return o;
		}

		// A node: {name, active, position, prefab, components {Type: {field: value}}, children [node]}; a named child that exists is laid over.
		static GameObject Node(JsonElement n, Transform parent, string name)
		{
			if (n.TryGetProperty("name", out var v)) name = v.GetString();
			var go = parent?.Find(name)?.gameObject;
			if (go is null)
			{
				var b = n.TryGetProperty("prefab", out v) ? (GameObject)Load(v.GetString()) ?? throw new FileNotFoundException("no prefab " + v.GetString()) : null;
				go = b is null ? new GameObject(name) : Object.Instantiate(b);
				go.name = name;
				if (!(parent is null)) go.transform.SetParent(parent, false);
			}
			if (n.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Value(typeof(Vector3), v, go, null);
			if (n.TryGetProperty("components", out v))
				foreach (var c in v.EnumerateObject())
				{
					var t = FindType(c.Name);
					var comp = go.GetComponent(t) ?? go.AddComponent(t);
					foreach (var f in c.Value.EnumerateObject()) Set(comp, f.Name, f.Value);
				}
			if (n.TryGetProperty("children", out v))
				foreach (var c in v.EnumerateArray()) Node(c, go.transform, "GameObject");
			Fill(go);
			if (n.TryGetProperty("active", out v)) go.m_Active = v.GetBoolean();
			return go;
		}

		static void Set(Component comp, string name, JsonElement v)
		{
			var f = Scene.Fields(comp.GetType()).FirstOrDefault(x => x.Name == name) ?? throw new MissingMemberException(comp.GetType().Name, name);
			f.SetValue(comp, Value(f.FieldType, v, comp.gameObject, name));
		}

		static bool IsRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
		static object Pick(GameObject g, Type t) => t == typeof(GameObject) ? g : g.GetComponent(t) ?? g.AddComponent(t);

		static object Value(Type t, JsonElement v, GameObject go, string name)
		{
			if (IsRef(t) && v.ValueKind == JsonValueKind.Object)
				return v.TryGetProperty("asset", out var a) ? Pick((GameObject)Load(a.GetString()), t) : Pick(Node(v, go.transform, name), t);
			if (Scene.ElementType(t) is Type et && v.ValueKind == JsonValueKind.Array)
				return Scene.MakeList(t, et, v.EnumerateArray().Select((x, i) => Value(et, x, go, name + i)).ToList());
			if (v.ValueKind == JsonValueKind.Array)
			{
				object s = t == typeof(Color) ? Color.white : Activator.CreateInstance(t);
				var fs = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
				int i = 0;
				foreach (var x in v.EnumerateArray()) fs[i++].SetValue(s, Convert.ChangeType(x.GetDouble(), fs[i - 1].FieldType));
				return s;
			}
			return JsonUtility.Read(t, v);
		}

		// Unity-serialized GameObject or component fields left null: a new child named after the field, with that component, filled the same way.
		static void Fill(GameObject go)
		{
			// Unity leaves an unassigned reference field null, but here every such field outside
			// the stub namespaces gets a new child object, so loaded prefabs never have missing
			// references.
			foreach (var c in go.m_Components.ToArray())
				foreach (var f in Scene.Fields(c.GetType()))
					if (!IsStub(f.DeclaringType) && IsRef(f.FieldType) && (Object)f.GetValue(c) == null)
					{
						var child = new GameObject(f.Name);
						child.transform.SetParent(go.transform, false);
						f.SetValue(c, Pick(child, f.FieldType));
						Fill(child);
					}
		}
		static bool IsStub(Type t) => t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro");

		static Type FindType(string name)
		{
			if (!s_Types.TryGetValue(name, out var type))
			{
				var stubs = typeof(Object).Assembly;
				s_Types[name] = type = AppDomain.CurrentDomain.GetAssemblies()
					.Where(a => a == stubs || a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name))
					.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
					.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)) ?? throw new TypeLoadException("unknown component " + name);
			}
			return type;
		}
	}
}
