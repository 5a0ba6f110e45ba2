using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// Reads a JSON text. The stream starts on the top value; keyed Content reads a member of the
/// current object and unkeyed Content reads the current value itself. All methods return the
/// stream, so calls can be chained.
/// </summary>
public class JSONInStream
{
  private JsonNode current;

  public JSONInStream (string json)
  {
    current = JsonNode.Parse(json);
  }

  private JSONInStream (JsonNode node)
  {
    current = node;
  }

  /// <summary>
  /// Calls each with the index and a stream on each element of the array under key, in order.
  /// </summary>
  public JSONInStream List (string key, Action<int, JSONInStream> each)
  {
    JsonArray array = current[key].AsArray();
    for (int i = 0; i < array.Count; i++)
    {
      each(i, new JSONInStream(array[i]));
    }
    return this;
  }

  /// <summary>
  /// Steps into element index of the current array; a single value counts as an array of one.
  /// </summary>
  public JSONInStream Start (int index)
  {
    if (current is JsonArray)
    {
      current = current[index];
    }
    else if (index != 0)
    {
      throw new IndexOutOfRangeException("JSON value has no element " + index);
    }
    return this;
  }

  /// <summary>
  /// The member's text, or null when the current object has no such member.
  /// </summary>
  public JSONInStream Content (string key, out string value)
  {
    value = ToText(current[key]);
    return this;
  }

  /// <summary>
  /// The member as a number, or 0 when the current object has no such member.
  /// </summary>
  public JSONInStream Content (string key, out int value)
  {
    value = (int)ToNumber(current[key]);
    return this;
  }

  public JSONInStream Content (string key, out float value)
  {
    value = (float)ToNumber(current[key]);
    return this;
  }

  public JSONInStream Content (out string value)
  {
    value = ToText(current);
    return this;
  }

  public JSONInStream Content (out int value)
  {
    value = (int)ToNumber(current);
    return this;
  }

  private static string ToText (JsonNode node)
  {
    if (node == null)
    {
      return null;
    }
    return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
  }

  /// <summary>
  /// A JSON number, or a string holding one.
  /// </summary>
  private static double ToNumber (JsonNode node)
  {
    if (node == null)
    {
      return 0;
    }
    if (node.GetValueKind() == JsonValueKind.String)
    {
      return double.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture);
    }
    return node.GetValue<double>();
  }
}
