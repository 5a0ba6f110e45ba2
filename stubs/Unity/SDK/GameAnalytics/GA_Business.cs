// Stand-in for the GameAnalytics Unity SDK: GA_Business, purchase events.
public class GA_Business
{
  public void NewEvent (string eventName, string currency, int amount)
  {
    GA_Queue.AddItem("business " + eventName + " " + currency + " " + amount);
  }
}
