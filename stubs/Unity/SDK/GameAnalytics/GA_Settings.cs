// Stand-in for the GameAnalytics Unity SDK: GA_Settings, the SDK settings asset.
public class GA_Settings
{
  public string Build;
}
