// The typed commands, run between frames the way a person uses the screen:
//   click <element or object name> [n]   taps it (the n-th match, default the first)
//   type <element> <text>                types the text into the input field
//   screen                               prints the active views (see ScreenPrinter)
//   wait <seconds>                       lets the game run for that long
//   quit                                 quits the application (OnApplicationQuit runs)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
  public static class Commands
  {
    // Runs one command line; returns the seconds to let the game run before the next one.
    public static double Execute (string line, TextWriter output)
    {
      string trimmed = line.Trim ();
      if (trimmed.Length == 0 || trimmed.StartsWith ("#"))
        return 0;
      string[] words = trimmed.Split ((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
      string rest = words.Length > 1 ? words[1].Trim () : "";
      switch (words[0])
      {
        case "click":
          output.WriteLine (Click (rest));
          return 0;
        case "type":
          string[] args = rest.Split ((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
          output.WriteLine (args.Length < 2 ? "usage: type <element> <text>" : Type (args[0], args[1]));
          return 0;
        case "screen":
          output.Write (ScreenPrinter.Describe ());
          return 0;
        case "wait":
          double seconds;
          if (double.TryParse (rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
            return seconds;
          output.WriteLine ("usage: wait <seconds>");
          return 0;
        case "quit":
          Quit ();
          return 0;
        default:
          output.WriteLine ("unknown command: " + words[0] + " (click, type, screen, wait, quit)");
          return 0;
      }
    }

    // Set once quit was typed.
    public static bool QuitTyped { get; private set; }

    public static void Quit ()
    {
      QuitTyped = true;
      Application.Quit ();
    }

    // "name" or "name n": taps the n-th active object of that name or element id, looking in the
    // topmost popup first, then the views below it, then the rest of the scene.
    public static string Click (string target)
    {
      string[] words = target.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
      int number = 1;
      if (words.Length == 2 && int.TryParse (words[1], out number) && number > 0)
        target = words[0];
      else
        number = 1;
      GameObject go = Find (target, number);
      if (go == null)
        return "no active '" + target + "'" + (number > 1 ? " #" + number : "");
      if (!UICamera.Click (go))
        return "'" + target + "' cannot be clicked (disabled)";
      return "clicked " + Describe (go);
    }

    // Types the text into the input field of that name or element id (or the one inside it).
    public static string Type (string target, string text)
    {
      GameObject go = Find (target, 1);
      UIInput input = go == null ? null : go.GetComponentInChildren<UIInput> ();
      if (input == null)
        return "no active input '" + target + "'";
      if (!UICamera.Type (input.gameObject, text))
        return "'" + target + "' cannot take input (disabled)";
      return "typed into " + Describe (input.gameObject);
    }

    public static GameObject Find (string name, int number)
    {
      List<UIView> views = ScreenPrinter.Views ();
      for (int i = views.Count - 1; i >= 0; i--)
      {
        List<GameObject> matches = new List<GameObject> ();
        Collect (views[i].transform, name, matches);
        if (matches.Count > 0)
          return matches.Count >= number ? matches[number - 1] : null;
      }
      int found = 0;
      foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject> ())
        if (Matches (go, name) && ++found == number)
          return go;
      return null;
    }

    static void Collect (Transform parent, string name, List<GameObject> matches)
    {
      foreach (Transform child in parent)
      {
        if (!child.gameObject.activeInHierarchy)
          continue;
        if (Matches (child.gameObject, name))
          matches.Add (child.gameObject);
        Collect (child, name, matches);
      }
    }

    static bool Matches (GameObject go, string name)
    {
      if (go.name == name)
        return true;
      UIElement element = go.GetComponent<UIElement> ();
      return element != null && element.ElementId == name;
    }

    static string Describe (GameObject go)
    {
      UIView view = null;
      for (Transform t = go.transform; t != null && view == null; t = t.parent)
        view = t.GetComponent<UIView> ();
      return go.name + (view != null && view.gameObject != go ? " in " + view.gameObject.name : "");
    }
  }
}
