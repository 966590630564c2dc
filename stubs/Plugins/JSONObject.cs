// Stand-in for the JSONObject plugin, which no registry serves: the members the game calls.
// Parsing and printing are handed to System.Text.Json.Nodes; a new, empty one prints "null".
using System.Text.Json.Nodes;

public class JSONObject
{
    JsonNode node;

    public JSONObject() { }
    public JSONObject(string str) { node = JsonNode.Parse(str); }
    JSONObject(JsonNode node) { this.node = node; }

    static JSONObject Wrap(JsonNode node) => node == null ? null : new JSONObject(node);
    public JSONObject this[string key] => Wrap(node?[key]);
    public JSONObject this[int index] => Wrap(node[index]);
    public int Count => node is JsonArray array ? array.Count : node is JsonObject obj ? obj.Count : 0;

    void SetField(string name, JsonNode value)
    {
        node ??= new JsonObject();
        node[name] = value;
    }
    public void AddField(string name, int value) { SetField(name, value); }
    public void AddField(string name, string value) { SetField(name, value); }
    public void AddField(string name, bool value) { SetField(name, value); }
    public void AddField(string name, JSONObject value) { SetField(name, value.node?.DeepClone()); }

    void AddItem(JsonNode value)
    {
        node ??= new JsonArray();
        node.AsArray().Add(value);
    }
    public void Add(int value) { AddItem(value); }
    public void Add(string value) { AddItem(value); }

    public void Clear() { node = null; }
    public override string ToString() => node == null ? "null" : node.ToJsonString();
}
