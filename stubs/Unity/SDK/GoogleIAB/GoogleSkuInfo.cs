// Stand-in for the Prime31 Google In-App Billing plugin (Android): GoogleSkuInfo, a product the
// store lists.
public class GoogleSkuInfo
{
}
