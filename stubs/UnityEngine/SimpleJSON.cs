// Stand-in for SimpleJSON, the JSON reader the movie-texture plugin uses: only the members it
// calls. The parsing is System.Text.Json's; text that is not JSON throws its JsonException.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) => new JSONNode(JsonDocument.Parse(aJSON).RootElement.Clone());
	}

	public class JSONNode
	{
		private readonly JsonElement element;
		internal JSONNode(JsonElement element) => this.element = element;

		// A missing key reads as an empty node: 0 as a number.
		public JSONNode this[string aKey] => new JSONNode(element.TryGetProperty(aKey, out var value) ? value : default);
		public int AsInt => element.ValueKind == JsonValueKind.Number ? element.GetInt32() : 0;
		public static implicit operator string(JSONNode d) => d.element.ValueKind == JsonValueKind.String ? d.element.GetString() : d.element.ToString();
	}
}
