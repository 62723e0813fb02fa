// Stand-in for the JSONObject library (a JSON tree for Unity): the members the program calls, parsing and
// writing through System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public double n;
    public bool b;

    public JSONObject() { }

    public JSONObject(Type t)
    {
        type = t;
    }

    /// <summary>Parses JSON text; text that is not JSON leaves a null value.</summary>
    public JSONObject(string json)
    {
        if (string.IsNullOrWhiteSpace(json)) return;
        try
        {
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true });
            Load(doc.RootElement);
        }
        catch (JsonException) { type = Type.NULL; }
    }

    public static JSONObject arr => new JSONObject(Type.ARRAY);
    public static JSONObject obj => new JSONObject(Type.OBJECT);

    public static JSONObject Create() => new JSONObject();
    public static JSONObject Create(string json) => new JSONObject(json);
    public static JSONObject Create(int val) => new JSONObject { type = Type.NUMBER, n = val };
    public static JSONObject Create(float val) => new JSONObject { type = Type.NUMBER, n = val };
    public static JSONObject Create(bool val) => new JSONObject { type = Type.BOOL, b = val };
    public static JSONObject StringObject(string val) => new JSONObject { type = Type.STRING, str = val };

    private void Load(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (var p in e.EnumerateObject())
                {
                    var child = new JSONObject();
                    child.Load(p.Value);
                    keys.Add(p.Name);
                    list.Add(child);
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (var x in e.EnumerateArray())
                {
                    var child = new JSONObject();
                    child.Load(x);
                    list.Add(child);
                }
                break;
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number: type = Type.NUMBER; n = e.GetDouble(); break;
            case JsonValueKind.True: type = Type.BOOL; b = true; break;
            case JsonValueKind.False: type = Type.BOOL; b = false; break;
            default: type = Type.NULL; break;
        }
    }

    // ---- building ---------------------------------------------------------------------------

    public void Add(JSONObject value)
    {
        // A null value is stored here as a null entry, where JSONObject ignores it. An object also
        // stays an object here and takes the new item without a key, where JSONObject makes
        // anything that is not an array into an array.
        if (type != Type.ARRAY && type != Type.OBJECT) type = Type.ARRAY;
        list.Add(value ?? new JSONObject());
    }

    public void Add(string value) => Add(StringObject(value));

    public void AddField(string name, JSONObject value)
    {
        // Turning an array into an object drops its items here, where JSONObject keeps them under
        // the keys "0", "1" and so on. A null value is added as a null entry, where JSONObject
        // adds nothing.
        if (type != Type.OBJECT)
        {
            type = Type.OBJECT;
            list.Clear();
            keys.Clear();
        }
        keys.Add(name);
        list.Add(value ?? new JSONObject());
    }

    public void AddField(string name, string value) => AddField(name, StringObject(value));
    public void AddField(string name, int value) => AddField(name, Create(value));
    public void AddField(string name, float value) => AddField(name, Create(value));
    public void AddField(string name, bool value) => AddField(name, Create(value));

    public void SetField(string name, JSONObject value)
    {
        int idx = keys.IndexOf(name);
        if (idx >= 0) list[idx] = value;
        else AddField(name, value);
    }

    // ---- reading ----------------------------------------------------------------------------

    public bool HasField(string name) => type == Type.OBJECT && keys.Contains(name);

    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT) return null;
        int idx = keys.IndexOf(name);
        return idx >= 0 ? list[idx] : null;
    }

    public bool GetField(ref string field, string name)
    {
        var v = GetField(name);
        if (v == null) return false;
        field = v.type == Type.STRING ? v.str : v.ToString();
        return true;
    }

    public bool GetField(ref int field, string name)
    {
        var v = GetField(name);
        if (v == null || v.type != Type.NUMBER) return false;
        field = (int)v.n;
        return true;
    }

    public bool GetField(ref float field, string name)
    {
        var v = GetField(name);
        if (v == null || v.type != Type.NUMBER) return false;
        field = (float)v.n;
        return true;
    }

    public bool GetField(ref bool field, string name)
    {
        var v = GetField(name);
        if (v == null || v.type != Type.BOOL) return false;
        field = v.b;
        return true;
    }

    public JSONObject this[string name]
    {
        get => GetField(name);
        set => SetField(name, value);
    }

    /// <summary>The object's fields as strings (numbers and booleans written as JSON writes them).</summary>
    public Dictionary<string, string> ToDictionary()
    {
        var result = new Dictionary<string, string>();
        if (type != Type.OBJECT) return result;
        for (int k = 0; k < keys.Count; k++)
        {
            var v = list[k];
            if (v.type == Type.STRING) result[keys[k]] = v.str;
            else if (v.type == Type.NUMBER || v.type == Type.BOOL) result[keys[k]] = v.ToString();
        }
        return result;
    }

    // ---- writing ----------------------------------------------------------------------------

    public override string ToString()
    {
        switch (type)
        {
            case Type.STRING: return JsonSerializer.Serialize(str ?? "");
            case Type.NUMBER: return n.ToString("R", CultureInfo.InvariantCulture);
            case Type.BOOL: return b ? "true" : "false";
            case Type.ARRAY: return "[" + string.Join(",", list.Select(x => x.ToString())) + "]";
            case Type.OBJECT:
                return "{" + string.Join(",", keys.Select((key, k) => JsonSerializer.Serialize(key) + ":" + list[k])) + "}";
            default: return "null";
        }
    }
}
