/*
 * Stand-in for System.Json (JsonValue, JsonArray, JsonObject), with the members that HearCoachLogic
 * calls. Parsing is handed on to System.Text.Json.Nodes; the tree is wrapped once, so that the same
 * node is always the same JsonValue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace System.Json
{
	public abstract class JsonValue
	{
		public static JsonValue Parse(string jsonString)
		{
			return Wrap(JsonNode.Parse(jsonString));
		}

		private static JsonValue Wrap(JsonNode node)
		{
			if (node is System.Text.Json.Nodes.JsonArray array)
				return new JsonArray(array.Select(Wrap));
			if (node is System.Text.Json.Nodes.JsonObject obj)
				return new JsonObject(obj.Select(pair => new KeyValuePair<string, JsonValue>(pair.Key, Wrap(pair.Value))));
			return node == null ? null : new JsonPrimitive(node);
		}

		public virtual JsonValue this[int index]
		{
			get { throw new InvalidOperationException(); }
		}

		public virtual JsonValue this[string key]
		{
			get { throw new InvalidOperationException(); }
		}

		public static implicit operator string(JsonValue value)
		{
			return value == null ? null : ((JsonPrimitive)value).Node.GetValue<string>();
		}
	}

	public class JsonPrimitive : JsonValue
	{
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		internal JsonPrimitive(JsonNode node)
		{
			Node = node;
		}

		internal JsonNode Node { get; private set; }

		public override string ToString()
		{
			return Node.ToJsonString(Options);
		}
	}

	/// <summary>
	/// JsonArray and JsonObject do not override ToString here, so they give their type name. In
	/// System.Json, ToString writes the value out as JSON text.
	/// </summary>
	public class JsonArray : JsonValue, IEnumerable<JsonValue>
	{
		private readonly List<JsonValue> items;

		public JsonArray()
		{
			items = new List<JsonValue>();
		}

		internal JsonArray(IEnumerable<JsonValue> items)
		{
			this.items = items.ToList();
		}

		public int Count
		{
			get { return items.Count; }
		}

		public override JsonValue this[int index]
		{
			get { return items[index]; }
		}

		public void Add(JsonValue item)
		{
			items.Add(item);
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public bool Contains(JsonValue item)
		{
			return items.Contains(item);
		}

		public IEnumerator<JsonValue> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class JsonObject : JsonValue
	{
		private readonly Dictionary<string, JsonValue> members;

		internal JsonObject(IEnumerable<KeyValuePair<string, JsonValue>> members)
		{
			this.members = members.ToDictionary(pair => pair.Key, pair => pair.Value);
		}

		public override JsonValue this[string key]
		{
			get { return members[key]; }
		}
	}
}
