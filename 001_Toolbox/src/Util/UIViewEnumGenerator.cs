/*
 * Writes a C# source file declaring an enum with the caller's name and values. The file goes into
 * a folder under Application.dataPath, created if needed, inside the namespace
 * projectName.UI.Views. Values are sorted and checked against the identifier pattern. If any
 * fails, the full list is logged and no file is written.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Toolbox.Injection;
using System.Text;
using System.IO;
using System;

namespace Toolbox.Util
{
  public static partial class UIViewEnumGenerator
  {
    private static Regex enumValueRegex = new Regex(@"^[a-zA-Z0-9_]+$");

    private const string TAB = "    ";

    private const string NAMESPACE_DECLARATION = "namespace {0}.UI.Views";
    private const string CLASS_DECLARATION = TAB + "public enum {0}";
    private const string PATH_TO_GENERATION_FOLDER = "/Toolbox/Scripts/GENERATED/UI/Views/";

    public static void GenerateEnum (string projectName, string enumName, params string[] enumValues)
    {
      // Sorts in place, so a caller passing an existing array sees it reordered; the generated
      // member order never depends on the input order.
      Array.Sort(enumValues);

      if (AllEnumValuesAreValid(enumValues))
      {
        string assetsFolder = Application.dataPath;
        string pathToEnumFolder = assetsFolder + PATH_TO_GENERATION_FOLDER;
        if (!Directory.Exists(pathToEnumFolder))
        {
          Directory.CreateDirectory(pathToEnumFolder);
        }

        // enumName becomes both the file name and the enum name, so generating the same name again
        // overwrites that file.
        string pathToNewFile = pathToEnumFolder + enumName + ".cs";

        var formattedEnumValues = FormatEnumValues(enumValues);

        List<string> enumFileContents = new List<string>();

        enumFileContents.Add(string.Format(NAMESPACE_DECLARATION, projectName));
        enumFileContents.Add("{");
        enumFileContents.Add(string.Format(CLASS_DECLARATION, enumName));
        enumFileContents.Add("    {");
        enumFileContents.AddRange(formattedEnumValues);
        enumFileContents.Add("    }");
        enumFileContents.Add("}");

        File.WriteAllLines(pathToNewFile, enumFileContents.ToArray());
      }
      else
      {
        // Lists every value, already sorted, so the log shows the full set alongside the warning
        // for the first bad one.
        StringBuilder eStr = new StringBuilder();
        foreach (string enumValue in enumValues)
        {
          eStr.Append(enumValue + "\n");
        }

        Debug.LogError("Failed to generate enum because passed invalid enum value. Enum value must be characters and numbers only! \n" + eStr);
      }
    }

    private static bool AllEnumValuesAreValid (string[] enumValues)
    {
      bool valid = true;
      foreach (string enumValue in enumValues)
      {
        if (!enumValueRegex.IsMatch(enumValue))
        {
          // Only the first failing value gets a warning, because the loop breaks there.
          Debug.LogWarning("Invalid enum value "+enumValue);
          valid = false;
          break;
        }
      }
      return valid;
    }
  }
}
