/*
 * Writes a C# source file declaring enum LocalizedString from the keys of the given dictionary.
 * The file goes into a folder under Application.dataPath, created if needed, inside the namespace
 * projectName.UI.Localization. Every key is checked against the identifier pattern first; if any
 * fails, an error is logged and nothing is written. The whole dictionary is passed to
 * FormatEnumValues for the member lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Toolbox.Injection;

namespace Toolbox.Util
{
  public static partial class HBLocalizeEnumGenerator
  {
    private const string ENUM_NAME = "LocalizedString";

    private const string TAB = "    ";
    private const string SUMMARY = "        /// <summary>\n        /// {0}\n        ///</summary>\n";
    private const string NAMESPACE_DECLARATION = "namespace {0}.UI.Localization";
    private const string CLASS_DECLARATION = TAB+"public enum {0}";

    private const string PATH_TO_GENERATION_FOLDER = "/Toolbox/Scripts/GENERATED/UI/Localization/";

    /// <summary>
    /// Whole-string match of letters, digits and underscores: "Main_Menu" passes, "Main Menu"
    /// fails, and an empty string fails because + needs one character.
    /// </summary>
    private static Regex enumValueRegex = new Regex(@"^[a-zA-Z0-9_]+$");

    public static void GenerateEnum (string projectName, Dictionary<string, string> localizePairs)
    {
      if(AllEnumValuesAreValid(localizePairs.Keys.ToArray()))
      {
        string assetsFolder = Application.dataPath;
        string pathToEnumFolder = assetsFolder + PATH_TO_GENERATION_FOLDER;
        if (!Directory.Exists(pathToEnumFolder))
        {
          Directory.CreateDirectory(pathToEnumFolder);
        }

        // The file name is fixed, so each run replaces the previously generated enum.
        string pathToNewFile = pathToEnumFolder + ENUM_NAME + ".cs";

        IEnumerable<string> enumValues = FormatEnumValues(localizePairs);
  
        List<string> enumFileContents = new List<string>();
  
        enumFileContents.Add(string.Format(NAMESPACE_DECLARATION, projectName));
        enumFileContents.Add("{");
        enumFileContents.Add(string.Format(CLASS_DECLARATION, ENUM_NAME));
        enumFileContents.Add("    {");
        enumFileContents.AddRange(enumValues);
        enumFileContents.Add("    }");
        enumFileContents.Add("}");
  
        // WriteAllLines overwrites any existing file.
        File.WriteAllLines(pathToNewFile, enumFileContents.ToArray());
      }
      else
      {
        Debug.LogError("Failed to generate enum because passed invalid enum value. Enum value must be characters and numbers only!");
      }
    }

    private static bool AllEnumValuesAreValid (string[] enumValues)
    {
      // Stops at the first failing key; an empty dictionary counts as valid and produces an enum
      // with no members.
      bool valid = true;
      foreach (string enumValue in enumValues)
      {
        if (!enumValueRegex.IsMatch(enumValue))
        {
          valid = false;
          break;
        }
      }
      return valid;
    }
  }
}
