// Stand-in for the SimpleJSON script: a JSON tree over System.Text.Json with the members the game
// reads (index by key, string value, enumerating an object's pairs and an array's items).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => JSONNode.From(JsonDocument.Parse(aJSON).RootElement.Clone());
    }

    public class JSONNode
    {
        internal JsonElement element;

        internal static JSONNode From(JsonElement e) =>
            e.ValueKind == JsonValueKind.Object ? new JSONClass { element = e }
            : e.ValueKind == JsonValueKind.Array ? new JSONArray { element = e }
            : new JSONNode { element = e };

        /// <summary>
        /// A missing key gives plain null here, unlike SimpleJSON, whose objects return a
        /// placeholder node that compares equal to null yet can still be read or assigned.
        /// </summary>
        public virtual JSONNode this[string aKey] =>
            element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out var v) ? From(v) : null;

        public virtual string Value => element.ValueKind == JsonValueKind.String ? element.GetString() : element.ToString();
        public static implicit operator string(JSONNode d) => d?.Value;
    }

    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() =>
            element.EnumerateObject().Select(p => new KeyValuePair<string, JSONNode>(p.Name, From(p.Value))).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        public IEnumerator<JSONNode> GetEnumerator() => element.EnumerateArray().Select(From).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
