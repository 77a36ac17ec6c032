// Stand-in for SimpleJSON (Bunny83): the reading side this game uses; the parsing is done by System.Text.Json.
// As in SimpleJSON, reading never fails: a missing key or index gives a node that reads as 0, false or "".
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		static readonly JsonDocumentOptions parseOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		/// <summary>The System.Text.Json node read; null for a missing key/index or a JSON null.</summary>
		readonly JsonNode node;

		internal JSONNode(JsonNode node) { this.node = node; }

		internal static JSONNode Wrap(JsonNode n) { return n is JsonArray ? new JSONArray(n) : new JSONNode(n); }

		public static JSONNode Parse(string aJSON) { return Wrap(JsonNode.Parse(aJSON, null, parseOptions)); }

		public JSONNode this[string aKey]
		{
			get {
				JsonObject o = node as JsonObject;
				JsonNode v = null;
				if (o != null && aKey != null) o.TryGetPropertyValue(aKey, out v);
				return Wrap(v);
			}
		}

		/// <summary>An array's element, or an object's value by position.</summary>
		public JSONNode this[int aIndex]
		{
			get {
				if (aIndex >= 0 && node is JsonArray a && aIndex < a.Count) return Wrap(a[aIndex]);
				if (aIndex >= 0 && node is JsonObject o && aIndex < o.Count) return Wrap(o.ElementAt(aIndex).Value);
				return Wrap(null);
			}
		}

		/// <summary>Elements of an array or members of an object; 0 for anything else.</summary>
		public int Count
		{
			get {
				if (node is JsonArray a) return a.Count;
				if (node is JsonObject o) return o.Count;
				return 0;
			}
		}

		/// <summary>This node as an array; an empty one when it is not an array.</summary>
		public JSONArray AsArray { get { return this as JSONArray ?? new JSONArray(null); } }

		/// <summary>The text of a string, number or boolean; "" otherwise.</summary>
		public string Value
		{
			get {
				JsonValue v = node as JsonValue;
				if (v == null) return "";
				switch (v.GetValueKind()) {
					case JsonValueKind.String: return v.GetValue<string>();
					case JsonValueKind.Number: return v.ToJsonString();
					case JsonValueKind.True: return "true";
					case JsonValueKind.False: return "false";
					default: return "";
				}
			}
		}

		/// <summary>A number, or a string holding one ("5" reads 5); booleans read 1 or 0; anything else 0.</summary>
		double Number()
		{
			JsonValue v = node as JsonValue;
			if (v == null) return 0;
			switch (v.GetValueKind()) {
				case JsonValueKind.Number: return v.GetValue<double>();
				case JsonValueKind.True: return 1;
				case JsonValueKind.String: {
					string s = v.GetValue<string>().Trim();
					double d; bool b;
					if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
					if (bool.TryParse(s, out b)) return b ? 1 : 0;
					return 0;
				}
				default: return 0;
			}
		}

		public int AsInt { get { double d = Number(); return d >= int.MaxValue ? int.MaxValue : d <= int.MinValue ? int.MinValue : (int)d; } }

		public float AsFloat { get { return (float)Number(); } }

		/// <summary>true, "true" (any case), or a non-zero number (also as a string).</summary>
		public bool AsBool
		{
			get {
				JsonValue v = node as JsonValue;
				if (v == null) return false;
				switch (v.GetValueKind()) {
					case JsonValueKind.True: return true;
					case JsonValueKind.False: return false;
					default: return Number() != 0;
				}
			}
		}

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		public override string ToString() { return node == null ? "" : node.ToJsonString(); }
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonNode node) : base(node) { }
	}
}
