// Replacement for the JSON helper: objects as Hashtable, arrays as ArrayList, numbers as double; invalid text throws.
using System.Collections;
using System.Text.Json;

public static class JSON
{
    public static object JsonDecode(string json)
    {
        using JsonDocument d = JsonDocument.Parse(json);
        return Convert(d.RootElement);
    }

    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var h = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = Convert(p.Value);
                return h;
            case JsonValueKind.Array:
                var a = new ArrayList();
                foreach (JsonElement x in e.EnumerateArray()) a.Add(Convert(x));
                return a;
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
