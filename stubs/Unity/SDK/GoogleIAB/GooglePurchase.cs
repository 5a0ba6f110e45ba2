// Stand-in for the Prime31 Google In-App Billing plugin (Android): GooglePurchase, one purchase
// the store reports.
public class GooglePurchase
{
  public enum GooglePurchaseState
  {
    Purchased
  }

  public string productId { get; set; }
  public GooglePurchaseState purchaseState { get; set; }
  public string signature { get; set; }
  public string originalJson { get; set; }

  public override string ToString ()
  {
    return string.Format("<GooglePurchase> productId: {0}, purchaseState: {1}, signature: {2}, json: {3}",
      productId, purchaseState, signature, originalJson);
  }
}
