using System;
using Mech.GameData;
using Mech.Model.Ship.Technology;
using Mech.StaticData;
using Mech.UI.Localization;
using ToolboxScripts.UI;

namespace Mech.UI.Views.MainMenu.ResearchCenter
{
    /// <summary>
    /// View data for one technology of the selected ship. Level values are read live from the
    /// player's ship on each access, so results follow ship switches and upgrades.
    /// </summary>
    public class TechnologyUIData
	{
		private TechnologyData td;
		private int id;

		public TechnologyUIData(int id, TechnologyData technologyData)
		{
			this.id = id;
			this.td = technologyData;
		}

        /// <summary>
        /// Id of a technology
        /// </summary>
        public int Id { get { return id; } }
		
        /// <summary>
        /// Localized name of a technology
        /// If the current lvl allows for a new upgrade, the upgraded technology will be returned
        /// Otherwise the current technology will be returned
        /// </summary>
		public LocalizedString Name
		{
			get
			{
				// When the technology is at max level, the name falls back to the level 1
				// template.
				TechnologyTemplate upgradedTechTemplate = TechnologyToBeResearched;
                string name = upgradedTechTemplate == null ? td.GetTechnologyTemplate(id, 1).Name : upgradedTechTemplate.Name;
				return (LocalizedString)Enum.Parse(typeof(LocalizedString), name);
			}
		}

        /// <summary>
        /// Localized description of a technology
        /// If the current lvl allows for a new upgrade, the upgraded technology description will be retrieved otherwise an empty key will be returned
        /// </summary>
		public LocalizedString Description
		{
            get
            {
                TechnologyTemplate upgradedTechTemplate = TechnologyToBeResearched;
                return upgradedTechTemplate == null ? LocalizedString.EMPTY : (LocalizedString)Enum.Parse(typeof(LocalizedString), upgradedTechTemplate.Description);
            }
		}

        /// <summary>
        /// Icon Sprite name of a technology
        /// If the current lvl allows for a new upgrade, the upgraded technology will be returned
        /// Otherwise the current technology will be returned
        /// </summary>
        public string IconName 
		{
			get
			{
                TechnologyTemplate upgradedTechTemplate = TechnologyToBeResearched;
                return upgradedTechTemplate == null ? td.GetTechnologyTemplate(id, 1).IconName : upgradedTechTemplate.IconName;
			}
		}

        /// <summary>
        /// Returns the upgraded technology that could be researched or null, if there are no new upgrades for this technology
        /// </summary>
        public TechnologyTemplate TechnologyToBeResearched
        {
            get
            {
                // Template for the next level. Example: Lvl 2 and MaxLvl 5 give the level 3
                // template; Lvl 5 gives null.
                if(Lvl < MaxLvl)
                {
                    return td.GetTechnologyTemplate(id, Lvl + 1);
                }
                return null;
            }
        }


        /// <summary>
        /// If there is new technology upgrade available, this variable containts the localized message containing the required skill name
        /// (example: Requires Weapon Skill level 5 - here 'Weapon Skill' is the localized required skill and 5 is the required skill lvl)
        /// Otherwise, null
        /// </summary>
		public LocalizedMessage RequiredTechnologyMessage
		{
			get
			{
			    TechnologyTemplate upgradedTechTemplate = TechnologyToBeResearched;
                if(upgradedTechTemplate == null || upgradedTechTemplate.Reqs == null)
			    {
			        return null;
			    }

			    // Looks up the template of the required technology at its required level, to get
			    // its localized name and level for the message.
			    TechnologyTemplate requiredSkill = td.GetTechnologyTemplate(upgradedTechTemplate.Reqs.Id, upgradedTechTemplate.Reqs.Lvl);
				string requiredSkillName = global::Localization.instance.Get(requiredSkill.Name);
				return new LocalizedMessage(LocalizedString.RC_REQUIRED_SKILL, requiredSkillName, requiredSkill.Lvl);
			}
		}


        /// <summary>
        /// Current level of this technology
        /// </summary>
		public int Lvl
		{
			get
			{
			    var selectedShip = GameContainer.Player.SelectedShip;
				var technologies = selectedShip.ShipTechnologies.Technologies;
				// A technology the ship does not have counts as level 0.
				return technologies.ContainsKey(id) ? technologies[id].Lvl : 0;
			}
		}

        /// <summary>
        /// Maximum level of this technology
        /// </summary>
		public int MaxLvl
		{
			get { return td.GetMaxLvl(id); }
		}

        /// <summary>
        /// Returns the id of a technology that should be researched before this in order to upgrade up to level {--this.Lvl}
        /// Returns -1 if there is no upgrading possible
        /// </summary>
        public int RequiredTechnologyId
        {
            get
            {
                TechnologyTemplate upgradedTechTemplate = TechnologyToBeResearched;
                if (upgradedTechTemplate != null && upgradedTechTemplate.Reqs != null)
                {
                    return upgradedTechTemplate.Reqs.Id;
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns true if this technology can be researched, otherwise false
        /// </summary>
        public bool CanBeResearched
        {
            get
            {
                TechnologyTemplate upgradedTechTemplate = TechnologyToBeResearched;
                if (upgradedTechTemplate == null)
                {
                    return false;
                }

                // With no requirements, any technology below max level can be researched. A
                // required technology the ship lacks counts as not met.
                if (upgradedTechTemplate.Reqs != null)
                {
                    int reqsId = upgradedTechTemplate.Reqs.Id;
                    int reqsLvl = upgradedTechTemplate.Reqs.Lvl;

                    var selectedShip = GameContainer.Player.SelectedShip;
                    var playerTechnologies = selectedShip.ShipTechnologies;

                    if (playerTechnologies.Technologies.ContainsKey(reqsId))
                    {
                        int currentLvl = playerTechnologies.Technologies[reqsId].Lvl;
                        return currentLvl >= reqsLvl;
                    }
                    return false;
                }
                return true;
            }
        }
	}
}
