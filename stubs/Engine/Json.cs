// Stand-in for the Unity engine: JsonUtility, with the engine serializer's rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly CultureInfo CI = CultureInfo.InvariantCulture;

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var s = new StringBuilder();
			Write(s, obj, obj.GetType(), 0, prettyPrint);
			return s.ToString();
		}
		public static T FromJson<T>(string json) { object o = FromJson(json, typeof(T)); return o == null ? default : (T)o; }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			var r = new Reader { j = json };
			try
			{
				r.Ws();
				if (json[r.i] != '{') throw new FormatException();
				object o = r.Read(type, null);
				r.Ws();
				if (r.i < json.Length) throw new FormatException();
				return o;
			}
			catch (Exception e) { throw new ArgumentException("JSON parse error: " + e.Message); }
		}

		static Type Elem(Type t)
		{
			Type e = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			return e != null && Elem(e) == null && Ok(e) ? e : null;
		}
		static bool Comp(Type t)
		{
			return !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsGenericType && !t.IsArray && t != typeof(string) &&
				t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}
		/// <summary>
		/// The engine Object types here carry no Serializable attribute, so fields that reference a
		/// GameObject or Component are dropped from JSON. Unity instead writes such references as
		/// an instanceID.
		/// </summary>
		static bool Ok(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string) || Elem(t) != null || Comp(t); }
		static List<FieldInfo> Fields(Type t)
		{
			var l = new List<FieldInfo>();
			for (; t != null && t != typeof(object); t = t.BaseType)
				l.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Ok(f.FieldType)));
			return l;
		}
		static object New(Type t) { return Activator.CreateInstance(t, true); }

		static void Line(StringBuilder s, int d, bool p) { if (p) s.Append('\n').Append(' ', 4 * d); }
		static void Write(StringBuilder s, object v, Type t, int d, bool p)
		{
			Type e = Elem(t);
			if (t == typeof(string)) Str(s, (string)v ?? "");
			else if (t == typeof(bool)) s.Append((bool)v ? "true" : "false");
			else if (t == typeof(float)) s.Append(((float)v).ToString("R", CI));
			else if (t == typeof(double)) s.Append(((double)v).ToString("R", CI));
			else if (t == typeof(char)) s.Append((int)(char)v);
			else if (t.IsEnum || t.IsPrimitive) s.Append(Convert.ToDecimal(v, CI).ToString(CI));
			else if (e != null)
			{
				int n = 0;
				s.Append('[');
				if (v != null)
					foreach (object x in (IEnumerable)v)
					{
						if (n++ > 0) s.Append(',');
						Line(s, d + 1, p);
						Write(s, x, e, d + 1, p);
					}
				if (n > 0) Line(s, d, p);
				s.Append(']');
			}
			else
			{
				int n = 0;
				s.Append('{');
				if (d < 10)
				{
					if (v == null) v = New(t);
					foreach (FieldInfo f in Fields(t))
					{
						if (n++ > 0) s.Append(',');
						Line(s, d + 1, p);
						Str(s, f.Name);
						s.Append(p ? ": " : ":");
						Write(s, f.GetValue(v), f.FieldType, d + 1, p);
					}
				}
				if (n > 0) Line(s, d, p);
				s.Append('}');
			}
		}
		static void Str(StringBuilder s, string v)
		{
			s.Append('"');
			foreach (char c in v)
			{
				int k = "\"\\\n\r\t\b\f".IndexOf(c);
				if (k >= 0) s.Append('\\').Append("\"\\nrtbf"[k]);
				else if (c < ' ') s.Append("\\u").Append(((int)c).ToString("x4"));
				else s.Append(c);
			}
			s.Append('"');
		}

		class Reader
		{
			public string j;
			public int i;
			public void Ws() { while (i < j.Length && char.IsWhiteSpace(j[i])) i++; }
			void Eat(char c) { Ws(); if (j[i++] != c) throw new FormatException("'" + c + "' expected at " + (i - 1)); }
			string Str()
			{
				Eat('"');
				var s = new StringBuilder();
				for (char c; (c = j[i++]) != '"';)
				{
					if (c != '\\') { s.Append(c); continue; }
					c = j[i++];
					if (c == 'u') { s.Append((char)int.Parse(j.Substring(i, 4), NumberStyles.HexNumber)); i += 4; }
					else { int k = "nrtbf".IndexOf(c); s.Append(k >= 0 ? "\n\r\t\b\f"[k] : c); }
				}
				return s.ToString();
			}
			// Reads one value as type t (null: read and drop it); cur is the field's present value.
			public object Read(Type t, object cur)
			{
				Ws();
				char c = j[i];
				if (c == '{')
				{
					object o = t == null ? null : cur ?? New(t);
					List<FieldInfo> fs = t == null ? null : Fields(t);
					i++;
					Ws();
					if (j[i] == '}') { i++; return o; }
					do
					{
						string k = Str();
						Eat(':');
						FieldInfo f = fs?.FirstOrDefault(x => x.Name == k);
						if (f == null) Read(null, null);
						else f.SetValue(o, Read(f.FieldType, f.GetValue(o)));
						Ws();
					} while (j[i++] == ',');
					if (j[i - 1] != '}') throw new FormatException("'}' expected");
					return o;
				}
				if (c == '[')
				{
					Type e = t == null ? null : Elem(t);
					var l = new List<object>();
					i++;
					Ws();
					if (j[i] == ']') i++;
					else
					{
						do { l.Add(Read(e, null)); Ws(); } while (j[i++] == ',');
						if (j[i - 1] != ']') throw new FormatException("']' expected");
					}
					if (e == null) return cur;
					IList r = t.IsArray ? Array.CreateInstance(e, l.Count) : (IList)New(t);
					for (int n = 0; n < l.Count; n++)
						if (t.IsArray) r[n] = l[n]; else r.Add(l[n]);
					return r;
				}
				if (c == '"') { string s = Str(); return t == null ? null : t == typeof(string) ? s : Conv(s, t); }
				int b = i;
				while (i < j.Length && ",:]} \t\r\n".IndexOf(j[i]) < 0) i++;
				string v = j.Substring(b, i - b);
				if (v == "null") return cur;
				if (v != "true" && v != "false" && !double.TryParse(v, NumberStyles.Float, CI, out _)) throw new FormatException("bad value " + v);
				return t == null ? null : Conv(v, t);
			}
			static object Conv(string v, Type t)
			{
				if (t == typeof(string)) return v;
				if (t == typeof(bool)) return bool.Parse(v);
				if (t == typeof(float)) return float.Parse(v, NumberStyles.Float, CI);
				if (t == typeof(double)) return double.Parse(v, NumberStyles.Float, CI);
				decimal d = decimal.Parse(v, NumberStyles.Float, CI);
				if (t == typeof(char)) return (char)d;
				if (t.IsEnum) return Enum.ToObject(t, (long)d);
				return Convert.ChangeType(d, t, CI);
			}
		}
	}
}
