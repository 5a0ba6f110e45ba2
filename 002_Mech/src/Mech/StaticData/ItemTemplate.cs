/*
 * Minimal item data: an integer id and a name.
 */
namespace Mech.StaticData {
	public class ItemTemplate
	{
		public int ItemId;

		public string Name;
	}
}
