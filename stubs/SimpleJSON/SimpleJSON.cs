// Replacement for SimpleJSON: JSON.Parse, JSONNode[key] and the string conversion, over System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement? element;
        internal JSONNode(JsonElement? element) { this.element = element; }

        public JSONNode this[string key]
        {
            get
            {
                if (element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement v))
                    return new JSONNode(v);
                return new JSONNode(null);
            }
        }

        public string Value
        {
            get
            {
                if (element == null || element.Value.ValueKind == JsonValueKind.Null) return null;
                return element.Value.ValueKind == JsonValueKind.String ? element.Value.GetString() : element.Value.GetRawText();
            }
        }

        public static implicit operator string(JSONNode node) { return node?.Value; }
        public override string ToString() { return element?.GetRawText() ?? ""; }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            try { return new JSONNode(JsonDocument.Parse(text).RootElement); }
            catch (JsonException) { return new JSONNode(null); }
        }
    }
}
