namespace Mech.Analytics
{
	/// <summary>
	/// What the player collected; logged by name.
	/// </summary>
	public enum CollectType
	{
		CREDITS
	}
}
