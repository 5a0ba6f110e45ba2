// Stand-in for the Facebook SDK for Unity: FBSettings, the project's Facebook app settings
// asset. The host (player or test) sets the app name; it is empty otherwise.
public class FBSettings
{
  public static string AppName { get; set; } = "";
}
