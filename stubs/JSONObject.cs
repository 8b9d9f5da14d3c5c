// Stand-in for JSONObject, the small JSON class the licence screen (Authentication) and the news
// badge (NewsFeedBt) use. It hands on to LitJson's JsonData for parsing and writing. Text that is not
// JSON gives an object with no fields (HasFields is false, GetField is null).
using LitJson;

public class JSONObject
{
    private readonly JsonData data;

    public JSONObject()
    {
        data = NewObject();
    }

    public JSONObject(string s)
    {
        try
        {
            data = string.IsNullOrWhiteSpace(s) ? null : JsonMapper.ToObject(s);
        }
        catch (JsonException)
        {
            data = null;
        }
    }

    private JSONObject(JsonData data)
    {
        this.data = data;
    }

    /// <summary>The string value; null when this is not a string.</summary>
    public string str
    {
        get { return data != null && data.IsString ? (string)data : null; }
    }

    /// <summary>The number value; 0 when this is not a number.</summary>
    public float n
    {
        get
        {
            if (data == null) return 0f;
            if (data.IsInt) return (int)data;
            if (data.IsLong) return (long)data;
            if (data.IsDouble) return (float)(double)data;
            return 0f;
        }
    }

    /// <summary>The named field, or null when there is none.</summary>
    public JSONObject GetField(string name)
    {
        if (!Has(name))
            return null;
        return new JSONObject(data[name]);
    }

    public bool HasFields(string[] names)
    {
        foreach (string name in names)
        {
            if (!Has(name))
                return false;
        }
        return true;
    }

    public void AddField(string name, bool val)
    {
        Put(name, new JsonData(val));
    }

    public void AddField(string name, string val)
    {
        Put(name, new JsonData(val));
    }

    public void SetField(string name, bool val)
    {
        Put(name, new JsonData(val));
    }

    public void SetField(string name, string val)
    {
        Put(name, new JsonData(val));
    }

    public override string ToString()
    {
        return data == null ? "null" : data.ToJson();
    }

    private bool Has(string name)
    {
        return data != null && data.IsObject && data.ContainsKey(name);
    }

    private void Put(string name, JsonData value)
    {
        if (data != null && data.IsObject)
            data[name] = value;
    }

    private static JsonData NewObject()
    {
        var d = new JsonData();
        d.SetJsonType(JsonType.Object);
        return d;
    }
}
