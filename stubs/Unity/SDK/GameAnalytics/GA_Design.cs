// Stand-in for the GameAnalytics Unity SDK: GA_Design, design (gameplay) events.
public class GA_Design
{
  public void NewEvent (string eventName)
  {
    GA_Queue.AddItem("design " + eventName);
  }

  public void NewEvent (string eventName, float eventValue)
  {
    GA_Queue.AddItem("design " + eventName + " " + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
  }
}
