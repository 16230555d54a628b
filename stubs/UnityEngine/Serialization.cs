// Stand-in for the Unity engine (UnityEngine): Unity's serialization rules (public and
// [SerializeField] fields of serializable types), used by JsonUtility and by Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Serialization
	{
		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static bool IsListType(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			if (IsListType(t)) return IsSerializableElement(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
			if (t.IsValueType && IsEngineType(t)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		private static bool IsSerializableElement(Type t)
		{
			return !t.IsArray && !IsListType(t) && IsSerializableType(t);
		}

		/// <summary>The fields Unity serializes for a type, base classes first.</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			List<FieldInfo> fields = new List<FieldInfo>();
			foreach (Type t in chain)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// Backing fields of auto-properties are skipped even when marked [field:
					// SerializeField]. Unity serializes such fields under the backing field's
					// name.
					if (f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!IsSerializableType(f.FieldType)) continue;
					fields.Add(f);
				}
			}
			return s_Fields[type] = fields.ToArray();
		}

		internal static object NewInstance(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			if (typeof(ScriptableObject).IsAssignableFrom(t)) return ScriptableObject.CreateInstance(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		#region Copy (Instantiate)

		internal static object DeepCopy(object value, Dictionary<Object, Object> remap)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return remap != null && remap.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _: return value;
				case Array a:
				{
					Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) copy.SetValue(DeepCopy(a.GetValue(i), remap), i);
					return copy;
				}
				case IList list when IsListType(value.GetType()):
				{
					IList copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) copy.Add(DeepCopy(item, remap));
					return copy;
				}
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType && IsEngineType(t)) return value;
			if (!t.IsDefined(typeof(SerializableAttribute), false)) return value;
			object target = NewInstance(t);
			CopyFields(value, target, Fields(t), remap);
			return target;
		}

		internal static void CopyFields(object source, object target, IEnumerable<FieldInfo> fields, Dictionary<Object, Object> remap)
		{
			foreach (FieldInfo f in fields) f.SetValue(target, DeepCopy(f.GetValue(source), remap));
		}

		/// <summary>The fields of an engine component: all its own state but what is marked [NonSerialized].</summary>
		internal static IEnumerable<FieldInfo> EngineFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) yield return f;
				}
			}
		}

		#endregion

		#region JSON

		internal static void WriteJson(StringBuilder sb, object value, Type type)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				sb.Append("{\"instanceID\":").Append(Object.IsAlive((Object)value) ? ((Object)value).GetInstanceID() : 0).Append('}');
				return;
			}
			if (type == typeof(string)) { sb.Append(JsonSerializer.Serialize((string)value ?? string.Empty)); return; }
			if (type == typeof(bool)) { sb.Append((bool)value ? "true" : "false"); return; }
			if (type.IsEnum) { sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture)); return; }
			if (type == typeof(float)) { sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (type == typeof(double)) { sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (type.IsPrimitive) { sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)); return; }
			if (type.IsArray || IsListType(type))
			{
				Type et = ElementType(type);
				sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value ?? Array.Empty<object>())
				{
					if (!first) sb.Append(',');
					first = false;
					WriteJson(sb, item, et);
				}
				sb.Append(']');
				return;
			}
			if (value == null) value = NewInstance(type);
			WriteObject(sb, value);
		}

		internal static void WriteObject(StringBuilder sb, object value)
		{
			sb.Append('{');
			bool first = true;
			foreach (FieldInfo f in Fields(value.GetType()))
			{
				if (!first) sb.Append(',');
				first = false;
				sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
				WriteJson(sb, f.GetValue(value), f.FieldType);
			}
			sb.Append('}');
		}

		/// <summary>Reads a JSON object into an object's serialized fields; fields absent from the JSON keep their values.</summary>
		internal static void ReadInto(object target, JsonElement json, Func<JsonElement, Type, Object> resolve)
		{
			if (json.ValueKind != JsonValueKind.Object) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (!json.TryGetProperty(f.Name, out JsonElement v)) continue;
				f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target), resolve));
			}
		}

		internal static object ReadValue(JsonElement v, Type type, object existing, Func<JsonElement, Type, Object> resolve)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				return resolve != null && v.ValueKind != JsonValueKind.Null ? resolve(v, type) : null;
			}
			if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? string.Empty : v.GetRawText();
			if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0;
			if (type.IsEnum)
			{
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
			}
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble(), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray || IsListType(type))
			{
				Type et = ElementType(type);
				List<object> items = v.ValueKind == JsonValueKind.Array
					? v.EnumerateArray().Select(e => ReadValue(e, et, null, resolve)).ToList()
					: new List<object>();
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(et, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			object target = existing ?? NewInstance(type);
			ReadInto(target, v, resolve);
			return target;
		}

		#endregion
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return string.Empty;
			StringBuilder sb = new StringBuilder();
			Serialization.WriteObject(sb, obj);
			if (!prettyPrint) return sb.ToString();
			// The pretty-printed output uses the two-space indent of System.Text.Json's
			// WriteIndented, while Unity's prettyPrint indents by four spaces.
			using (JsonDocument doc = JsonDocument.Parse(sb.ToString()))
			{
				return JsonSerializer.Serialize(doc.RootElement, new JsonSerializerOptions { WriteIndented = true });
			}
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type))
			{
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			}
			object target = Serialization.NewInstance(type);
			FromJsonOverwrite(json, target);
			return target;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				Serialization.ReadInto(objectToOverwrite, doc.RootElement, null);
			}
		}
	}
}
