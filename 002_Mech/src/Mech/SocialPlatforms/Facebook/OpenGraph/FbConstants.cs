/*
 * Describes an open graph action as a verb, an object type and a parameter naming the object. The
 * factories fix each combination, and ObjectURL turns type and parameter into the page name that
 * PublishOpenGraphAction appends to its objects location.
 */
using System;

namespace Mech.SocialPlatforms.Facebook.OpenGraph {
	public class FbOpenGraphAction {

		public FbOpenGraphActionType ActionType { get; private set; }

		public FbOpenGraphObjectType ObjectType { get; private set; }

		public string Param { get; private set; }
		
		public FbOpenGraphAction() {}

		/// <summary>
		/// Param is the TemplateId as text, so template 7 leads to conquer_planet_7.html.
		/// </summary>
		public static FbOpenGraphAction CreateConquerPlanet(StaticData.PlanetTemplate planetTemplate) {
			return new FbOpenGraphAction {
				ActionType = FbOpenGraphActionType.Conquer,
				ObjectType = FbOpenGraphObjectType.planet,
				Param = planetTemplate.TemplateId.ToString()
			};
		}
		
		/// <summary>
		/// Param is the lowercased pilot name, matching the pilot wall post image naming.
		/// </summary>
		public static FbOpenGraphAction CreateRecruitedPilot(StaticData.PilotTemplate pilotTemplate) {
			return new FbOpenGraphAction {
				ActionType = FbOpenGraphActionType.Recruit,
				ObjectType = FbOpenGraphObjectType.pilot,
				Param = pilotTemplate.Name.ToLower()
			};
		}
		
		/// <summary>
		/// Level 5 leads to upgrade_ship_5.html.
		/// </summary>
		public static FbOpenGraphAction CreateLeveledUpShip(int shipLvl) {
			return new FbOpenGraphAction {
				ActionType = FbOpenGraphActionType.Upgrade,
				ObjectType = FbOpenGraphObjectType.ship,
				Param = shipLvl.ToString()
			};
		} 

		public override string ToString() {
			return string.Format ("FbOpenGraphAction[actionType={0}, objectType={1}, param={2}]", ActionType, ObjectType, Param);
		}
	}
	
	public static class FbOpenGraphObjectTypeHelper {
		/// <summary>
		/// An object type without a case yields an empty string, leaving only the bare objects
		/// location.
		/// </summary>
		public static string ObjectURL(this FbOpenGraphObjectType type, string param) {
			switch(type) {
			case FbOpenGraphObjectType.planet:
				return String.Format("conquer_planet_{0}.html", param);
			case FbOpenGraphObjectType.pilot:
				return String.Format("recruited_pilot_{0}.html", param);
			case FbOpenGraphObjectType.ship:
				return String.Format("upgrade_ship_{0}.html", param);
			}
			return String.Empty;
		}
	}
}
