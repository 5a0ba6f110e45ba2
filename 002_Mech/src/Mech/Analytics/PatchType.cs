namespace Mech.Analytics
{
	/// <summary>
	/// Whether a started patch downloads everything or only an update; logged by name.
	/// </summary>
	public enum PatchType
	{
		FULL,
		PARTIAL_UPDATE
	}
}
