// Stand-in for the GameAnalytics Unity SDK (the old "GA_" API): GA, the entry point.
// Events are only queued in GA_Queue and logged; nothing is sent.
public static class GA
{
  static readonly GA_API api = new GA_API();
  static readonly GA_Settings settings = new GA_Settings();

  public static GA_API API { get { return api; } }

  public static GA_Settings SettingsGA { get { return settings; } }
}
