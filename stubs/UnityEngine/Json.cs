// Stand-in for UnityEngine.JsonUtility (Unity engine): Unity-serialized fields to and from JSON
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			var sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}
		public static T FromJson<T>(string json) => (T)Read(typeof(T), JsonDocument.Parse(json).RootElement);

		static void Write(StringBuilder sb, object v)
		{
			switch (v)
			{
				// Any UnityEngine.Object value is written as null, unlike Unity's JsonUtility,
				// which writes a reference as an instanceID object.
				case null: case Object _: sb.Append("null"); break;
				case string s: sb.Append(JsonSerializer.Serialize(s)); break;
				case bool b: sb.Append(b ? "true" : "false"); break;
				case Enum _: sb.Append(Convert.ToInt64(v)); break;
				case IConvertible c when v.GetType().IsPrimitive: sb.Append(c.ToString(CultureInfo.InvariantCulture)); break;
				case IList l:
					sb.Append('[');
					for (int i = 0; i < l.Count; i++) { if (i > 0) sb.Append(','); Write(sb, l[i]); }
					sb.Append(']');
					break;
				default:
					sb.Append('{');
					var first = true;
					foreach (var f in Scene.Fields(v.GetType()))
					{
						if (!first) sb.Append(',');
						first = false;
						sb.Append('"').Append(f.Name).Append("\":");
						Write(sb, f.GetValue(v));
					}
					sb.Append('}');
					break;
			}
		}

		internal static object Read(Type t, JsonElement e)
		{
			if (e.ValueKind == JsonValueKind.Null || typeof(Object).IsAssignableFrom(t)) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return e.GetString();
			if (t == typeof(bool)) return e.GetBoolean();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive) return e.TryGetInt64(out var l) ? Convert.ChangeType(l, t) : Convert.ChangeType(e.GetDouble(), t);
			if (Scene.ElementType(t) is Type et) return Scene.MakeList(t, et, e.EnumerateArray().Select(x => Read(et, x)).ToList());
			var o = Activator.CreateInstance(t, true);
			foreach (var f in Scene.Fields(t))
				if (e.TryGetProperty(f.Name, out var v)) f.SetValue(o, Read(f.FieldType, v));
			return o;
		}
	}
}
