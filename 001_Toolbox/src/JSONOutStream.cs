using System.Text.Json.Nodes;

/// <summary>
/// Builds a JSON object. Keyed Content sets a member of the object; List starts an array under a
/// key, and Content with an index then sets that element of it. Numbers are written as floats.
/// </summary>
public class JSONOutStream
{
  private readonly JsonObject root = new JsonObject();
  private JsonArray currentList;

  public JSONOutStream Content (string key, string value)
  {
    root[key] = value;
    return this;
  }

  public JSONOutStream Content (string key, float value)
  {
    root[key] = value;
    return this;
  }

  public JSONOutStream Content (int index, string value)
  {
    SetElement(index, value);
    return this;
  }

  public JSONOutStream Content (int index, float value)
  {
    SetElement(index, value);
    return this;
  }

  public JSONOutStream List (string key)
  {
    currentList = new JsonArray();
    root[key] = currentList;
    return this;
  }

  private void SetElement (int index, JsonNode value)
  {
    while (currentList.Count <= index)
    {
      currentList.Add(null);
    }
    currentList[index] = value;
  }

  public string Serialize ()
  {
    return root.ToJsonString();
  }
}
