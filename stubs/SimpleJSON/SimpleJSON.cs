// Stand-in for SimpleJSON: JSONNode, JSONClass, JSONArray and JSONData over System.Text.Json, with
// the lazy creator (a missing key reads as null and comes into being when assigned) and a Base64
// save and load of the JSON text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode : IEnumerable
	{
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual JSONNode this[int index] { get { return null; } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string key, JSONNode item) { }
		public virtual void Add(JSONNode item) { Add("", item); }
		public virtual JSONNode Remove(string key) { return null; }
		public virtual IEnumerable<JSONNode> Children { get { yield break; } }
		public virtual IEnumerator GetEnumerator() { return Children.GetEnumerator(); }

		public virtual int AsInt
		{
			get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? (int)v : 0; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual float AsFloat
		{
			get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual bool AsBool
		{
			get { return bool.TryParse(Value, out var v) ? v : !string.IsNullOrEmpty(Value); }
			set { Value = value ? "true" : "false"; }
		}
		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null && a is JSONLazyCreator) return true;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal abstract void Write(StringBuilder sb);
		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

		/// <summary>
		/// Base64 of the UTF-8 JSON text here, while SimpleJSON's own SaveToBase64 encodes its
		/// binary stream format, so strings saved by one do not load in the other.
		/// </summary>
		public string SaveToBase64() { return Convert.ToBase64String(Encoding.UTF8.GetBytes(ToString())); }
		public static JSONNode LoadFromBase64(string base64) { return JSON.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64))); }

		internal static void Quote(StringBuilder sb, string s) { sb.Append(JsonSerializer.Serialize(s ?? "")); }
	}

	public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
	{
		private readonly List<KeyValuePair<string, JSONNode>> _items = new List<KeyValuePair<string, JSONNode>>();

		private int IndexOf(string key) { return _items.FindIndex(p => p.Key == key); }

		public override JSONNode this[string key]
		{
			get { int i = IndexOf(key); return i >= 0 ? _items[i].Value : new JSONLazyCreator(this, key); }
			set { int i = IndexOf(key); if (i >= 0) _items[i] = new KeyValuePair<string, JSONNode>(key, value); else _items.Add(new KeyValuePair<string, JSONNode>(key, value)); }
		}
		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < _items.Count ? _items[index].Value : null; }
			set { if (index >= 0 && index < _items.Count) _items[index] = new KeyValuePair<string, JSONNode>(_items[index].Key, value); }
		}
		public override int Count { get { return _items.Count; } }
		public override void Add(string key, JSONNode item)
		{
			// A null key gets a new Guid, but an empty key stays empty here, so Add(item), which
			// passes the key "", stores every such item under "". SimpleJSON gives an empty key a
			// Guid as well.
			if (!string.IsNullOrEmpty(key) && IndexOf(key) >= 0) this[key] = item;
			else _items.Add(new KeyValuePair<string, JSONNode>(key ?? Guid.NewGuid().ToString(), item));
		}
		public override JSONNode Remove(string key)
		{
			int i = IndexOf(key);
			if (i < 0) return null;
			var node = _items[i].Value;
			_items.RemoveAt(i);
			return node;
		}
		public override IEnumerable<JSONNode> Children { get { foreach (var p in _items) yield return p.Value; } }
		public new IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return _items.GetEnumerator(); }
		IEnumerator<KeyValuePair<string, JSONNode>> IEnumerable<KeyValuePair<string, JSONNode>>.GetEnumerator() { return _items.GetEnumerator(); }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < _items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				Quote(sb, _items[i].Key);
				sb.Append(':');
				_items[i].Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> _list = new List<JSONNode>();
		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < _list.Count ? _list[index] : new JSONLazyCreator(this, null); }
			set { if (index >= 0 && index < _list.Count) _list[index] = value; else _list.Add(value); }
		}
		public override JSONNode this[string key] { get { return new JSONLazyCreator(this, null); } set { _list.Add(value); } }
		public override int Count { get { return _list.Count; } }
		public override void Add(string key, JSONNode item) { _list.Add(item); }
		public override IEnumerable<JSONNode> Children { get { return _list; } }
		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < _list.Count; i++) { if (i > 0) sb.Append(','); _list[i].Write(sb); }
			sb.Append(']');
		}
	}

	public class JSONData : JSONNode
	{
		private string _data;
		private bool _raw;
		public JSONData(string value) { _data = value; }
		public JSONData(int value) { AsInt = value; }
		public JSONData(float value) { AsFloat = value; }
		public JSONData(bool value) { AsBool = value; }
		internal JSONData(string value, bool raw) { _data = value; _raw = raw; }
		public override string Value { get { return _data; } set { _data = value; _raw = false; } }
		public override int AsInt { get { return base.AsInt; } set { _data = value.ToString(CultureInfo.InvariantCulture); _raw = true; } }
		public override float AsFloat { get { return base.AsFloat; } set { _data = value.ToString("R", CultureInfo.InvariantCulture); _raw = true; } }
		public override bool AsBool { get { return base.AsBool; } set { _data = value ? "true" : "false"; _raw = true; } }
		internal override void Write(StringBuilder sb) { if (_raw) sb.Append(_data); else Quote(sb, _data); }
	}

	internal class JSONLazyCreator : JSONNode
	{
		private readonly JSONNode _parent;
		private readonly string _key;
		public JSONLazyCreator(JSONNode parent, string key) { _parent = parent; _key = key; }

		private T Set<T>(T node) where T : JSONNode
		{
			if (_key == null) _parent.Add(node); else _parent.Add(_key, node);
			return node;
		}
		public override JSONNode this[string key] { get { return new JSONLazyCreator(this, key); } set { Set(new JSONClass()).Add(key, value); } }
		public override string Value { get { return ""; } set { Set(new JSONData(value)); } }
		/// <summary>
		/// Reading AsInt, AsFloat or AsBool on a missing key leaves the parent unchanged here.
		/// SimpleJSON's lazy creator inserts the default value into the parent on such a read.
		/// </summary>
		public override int AsInt { get { return 0; } set { Set(new JSONData(value)); } }
		public override float AsFloat { get { return 0f; } set { Set(new JSONData(value)); } }
		public override bool AsBool { get { return false; } set { Set(new JSONData(value)); } }
		public override void Add(string key, JSONNode item) { Set(new JSONClass()).Add(key, item); }
		internal override void Write(StringBuilder sb) { sb.Append("null"); }
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			using (var doc = JsonDocument.Parse(aJSON))
				return Convert(doc.RootElement);
		}

		private static JSONNode Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var obj = new JSONClass();
					foreach (var p in e.EnumerateObject()) obj.Add(p.Name, Convert(p.Value));
					return obj;
				case JsonValueKind.Array:
					var arr = new JSONArray();
					foreach (var item in e.EnumerateArray()) arr.Add(Convert(item));
					return arr;
				case JsonValueKind.String: return new JSONData(e.GetString());
				case JsonValueKind.Null: return new JSONData("null", true);
				default: return new JSONData(e.GetRawText(), true);
			}
		}
	}
}
