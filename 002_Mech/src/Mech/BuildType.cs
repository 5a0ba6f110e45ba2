namespace Mech
{
	/// <summary>
	/// The kind of build. It is read by name from the first part of the client version file
	/// ("DEV_42" gives DEV), so the names must stay as they are; the editor is always EDITOR.
	/// </summary>
	public enum BuildType
	{
		EDITOR,
		DEV,
		TEST,
		STAGING,
		INTERNAL,
		PROD
	}
}
