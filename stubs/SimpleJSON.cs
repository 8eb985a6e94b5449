// Stand-in for the SimpleJSON library (not served by NuGet), on top of System.Text.Json. As in SimpleJSON,
// ToString() of a value writes it in quotes, and of an object or array writes JSON that JSON.Parse reads back.
using System.Collections;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse (string text) { return new JSONNode (JsonNode.Parse (text)); }
	}

	public class JSONNode
	{
		internal readonly JsonNode _node;

		internal JSONNode (JsonNode node) { _node = node; }

		public JSONNode this [string key] { get { return new JSONNode ((_node as JsonObject)?[key]); } }
		public JSONArray AsArray { get { return _node is JsonArray a ? new JSONArray (a) : null; } }

		public static implicit operator string (JSONNode d)
		{
			return d?._node is JsonValue v ? (v.GetValueKind () == JsonValueKind.String ? v.GetValue<string> () : v.ToJsonString ()) : null;
		}

		public override string ToString ()
		{
			return _node is JsonValue ? JsonSerializer.Serialize ((string)this) : _node?.ToJsonString () ?? "";
		}
	}

	public class JSONArray : JSONNode, IEnumerable
	{
		public JSONArray () : base (new JsonArray ())
		{
		}

		internal JSONArray (JsonArray array) : base (array)
		{
		}

		public void Add (JSONNode item) { ((JsonArray)_node).Add (item._node?.DeepClone ()); }
		public IEnumerator GetEnumerator () { return ((JsonArray)_node).Select (n => new JSONNode (n)).GetEnumerator (); }
	}
}
