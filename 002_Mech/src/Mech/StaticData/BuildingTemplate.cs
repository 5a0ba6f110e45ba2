/*
 * Base per-level building data; Name is LocalizedString.EMPTY unless a subclass overrides it.
 */
using Mech.UI.Localization;
namespace Mech.StaticData
{
	public class BuildingTemplate
	{
		public int Lvl;

		public int BuildCostGold;

		public float BuildTimeMins;

		public string Prefab;

		public virtual LocalizedString Name
		{
			get
			{
				return LocalizedString.EMPTY;
			}
		}
	}
}
