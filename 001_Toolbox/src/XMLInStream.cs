using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Reads an XML text element by element. The stream starts on the root element; Start and List
/// step into child elements and End steps back out. All methods except Has return the stream, so
/// calls can be chained.
/// </summary>
public class XMLInStream
{
  private readonly Stack<XElement> parents = new Stack<XElement>();
  private XElement current;

  public XMLInStream (string xmlText)
  {
    current = XDocument.Parse(xmlText).Root;
  }

  /// <summary>
  /// Whether the current element has a child with this tag.
  /// </summary>
  public bool Has (string childTag)
  {
    return current.Element(childTag) != null;
  }

  /// <summary>
  /// Steps into the first child with this tag; a missing child throws.
  /// </summary>
  public XMLInStream Start (string childTag)
  {
    XElement child = current.Element(childTag);
    if (child == null)
    {
      throw new FormatException("Element <" + current.Name + "> has no <" + childTag + ">");
    }
    parents.Push(current);
    current = child;
    return this;
  }

  public XMLInStream End ()
  {
    current = parents.Pop();
    return this;
  }

  /// <summary>
  /// Calls each once per child with this tag, in document order, with the stream on that child.
  /// </summary>
  public XMLInStream List (string tag, Action<XMLInStream> each)
  {
    XElement parent = current;
    foreach (XElement child in parent.Elements(tag).ToList())
    {
      parents.Push(parent);
      current = child;
      each(this);
      current = parents.Pop();
    }
    return this;
  }

  /// <summary>
  /// The attribute's value, or null when the current element has no such attribute.
  /// </summary>
  public XMLInStream Attribute (string name, out string value)
  {
    XAttribute attribute = current.Attribute(name);
    value = attribute == null ? null : attribute.Value;
    return this;
  }

  /// <summary>
  /// Parses the attribute when present; otherwise value keeps what it held.
  /// </summary>
  public XMLInStream Attribute (string name, ref int value)
  {
    string text;
    Attribute(name, out text);
    if (text != null)
    {
      value = int.Parse(text, CultureInfo.InvariantCulture);
    }
    return this;
  }

  public XMLInStream Attribute (string name, ref float value)
  {
    string text;
    Attribute(name, out text);
    if (text != null)
    {
      value = float.Parse(text, CultureInfo.InvariantCulture);
    }
    return this;
  }

  public XMLInStream Attribute (string name, ref bool value)
  {
    string text;
    Attribute(name, out text);
    if (text != null)
    {
      value = bool.Parse(text);
    }
    return this;
  }

  /// <summary>
  /// The text of the current element itself, without that of its child elements.
  /// </summary>
  public XMLInStream Content (out string value)
  {
    value = string.Concat(current.Nodes().OfType<XText>().Select(text => text.Value));
    return this;
  }

  public XMLInStream Content (ref int value)
  {
    string text;
    Content(out text);
    value = int.Parse(text.Trim(), CultureInfo.InvariantCulture);
    return this;
  }

  /// <summary>
  /// Reads a child holding a vector as "x, y, z" (brackets allowed); value is kept when the child
  /// is missing.
  /// </summary>
  public XMLInStream Content (string childTag, ref Vector3 value)
  {
    XElement child = current.Element(childTag);
    if (child != null)
    {
      string[] parts = child.Value.Trim().Trim('(', ')').Split(',');
      value = new Vector3(
        float.Parse(parts[0], CultureInfo.InvariantCulture),
        float.Parse(parts[1], CultureInfo.InvariantCulture),
        float.Parse(parts[2], CultureInfo.InvariantCulture));
    }
    return this;
  }
}
