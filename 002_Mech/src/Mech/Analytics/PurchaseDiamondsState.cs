namespace Mech.Analytics
{
	/// <summary>
	/// The stage of a diamond purchase, logged by name. Nothing reports one yet, so it has no
	/// members.
	/// </summary>
	public enum PurchaseDiamondsState
	{
	}
}
