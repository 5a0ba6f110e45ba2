// Stand-in for the GameAnalytics Unity SDK: GA_API, the event categories.
public class GA_API
{
  public GA_Design Design = new GA_Design();
  public GA_Business Business = new GA_Business();
}
