using Mech.StaticData;
using MilaDex.Toolbox.Util;
using Mech.GameData;
using System;
using Mech.Config;
using Mech.Model.Galaxy;

namespace Mech.Model.Ship
{
    /**
     * Represents a build-able building. Contains common methods.
     * T should always be a instance of a BuildingTemplate, not just a BuildingTemplate
     * because every building has their own InstantFinishCost and GetCost() calculations.
     * */
    public abstract class BuildingImpl<T> : Building where T : BuildingTemplate
    {
        /// <summary>
        /// Level template in force; during an upgrade it may already be the next level while
        /// previousTemplate still holds the running one.
        /// </summary>
        private T template;
        private T previousTemplate;
        private BuildingType buildingType;

        private readonly long uniqueId;
        private readonly long shipUniqueId;

        public long buildEndTime;

        protected BuildingImpl(long uniqueId, long shipUniqueId, long buildEndTime, BuildingType buildingType)
        {
            this.uniqueId = uniqueId;
            this.shipUniqueId = shipUniqueId;
            this.buildEndTime = buildEndTime;
            this.buildingType = buildingType;
        }

        /**
         * return the BuildingType for the intsance of this Building
         * */
        public BuildingType BuildingType
        {
            get { return buildingType; }
        }

        /**
         * return the BuildingTemplate for the instance of this Building
         * */
        public BuildingTemplate CurrentTemplate
        {
            get { return Template; }
        }
        /**
         * if upgrading the building, return the template of the previousTemplate else return the template of from the previous level.
         * */
        public T Template
        {
            get
            {
                // Once the two templates are the same reference, nothing is pending and the cached
                // previous one is returned.
                if (template == previousTemplate)
                {
                    return template;
                }

                // While construction runs, stats come from the previous level; a first build has
                // no previous one, so the new template is used.
                if (IsUnderConstruction)
                {
                    if (previousTemplate != null)
                    {
                        return previousTemplate;
                    }
                    else
                    {
                        return template;
                    }
                }
                else
                {
                    // Construction has ended: the new template becomes the previous one, so later
                    // calls take the fast path above.
                    previousTemplate = template;
                    return template;
                }
            }
        }

        public abstract T NextLevelTemplate
        {
            get;
        }
      
        public virtual bool UpgradeAvailable
        {
            get { return !IsUnderConstruction && NextLevelTemplate!=null; }
        }

        public long BuildEndTime
        {
            get { return buildEndTime; }
            set { buildEndTime = value; }
        }

        /// <summary>
        /// Set by callers; nothing in this class reads it.
        /// </summary>
        public bool HasProgress { get; set; }

        /// <summary>
        /// Both templates must be set before Template, BuildingStatus or BuildProgress are read, or
        /// they dereference null.
        /// </summary>
        public void SetTemplates(T template, T previousTemplate)
        {
            this.template = template;
            this.previousTemplate = previousTemplate;
        }

        public long UniqueId
        {
            get { return uniqueId; }
        }

        public long ShipUniqueId { get { return shipUniqueId; } }


        /*
         * Template for this building
         * */
        public BuildingTemplate BuildingTemplate
        {
            // Unlike Template, this always returns the newest template, even mid-upgrade.
            get { return template; }
        }

        public BuildingStatus BuildingStatus
        {
            get
            {
                if (IsUnderConstruction)
                {
                    // Level 1 under construction means a first build; any higher level means an
                    // upgrade.
                    if (template.Lvl == 1)
                    {
                        return BuildingStatus.Building;
                    }
                    else
                    {
                        return BuildingStatus.Upgrading;
                    }
                }

                return BuildingStatus.Idle;
            }
        }
        /**
         * True if this building is building or upgrading.
         * */
        public bool IsUnderConstruction
        {
            // Compares server time, not the device clock, so the state matches the server's view
            // of the end time.
            get { return DateUtil.ServerTime.GetServerTime() < BuildEndTime; }
        }

        public float BuildProgress
        {
            get
            {
                // Minutes to milliseconds, the same unit as BuildEndTime; 5 minutes gives 300000.
                float totalTime = BuildingTemplate.BuildTimeMins * 60 * 1000;
                float currentTimePassed = totalTime - (BuildEndTime - DateUtil.ServerTime.GetServerTime());

                // A zero build time would divide by zero; an end time further off than the build
                // time would go negative. Both give 0.
                if (currentTimePassed < 0 || totalTime == 0)
                {
                    return 0;
                }
                else if (currentTimePassed >= totalTime)
                {
                    return 1;
                }

                // With totalTime 300000 and 60000 ms left, 240000 / 300000 gives 0.8.
                return currentTimePassed / totalTime;
            }
        }

        public string BuildingTimer
        {
            get
            {
                var buildTime = BuildEndTime - DateUtil.ServerTime.GetServerTime();

                if (buildTime <= 0)
                {
                    return "0s";
                }

                return Mech.Util.StringUtil.FormatDHMS(buildTime, false);
            }
        }

        //how many diamond is required to instantly finish building this building.
        public int InstantFinishCost
        {
            get
            {
                // Steps of the active tutorial can make finishing free.
                bool isTutorialBuilding = GameContainer.StaticData.TutorialFreeInstantBuildData.IsFreeInstantBuild(GameContainer.Player.GetActiveTutorial(), GameContainer.Player.GetActiveTutorialStep(), BuildingType);
                //total time in millisecond minus passes time = time remaining
                float remainingTime = BuildEndTime - DateUtil.ServerTime.GetServerTime();
                //gold cost to attempt instant finish
                int cost = isTutorialBuilding || remainingTime <= 0 ? 0 : (int)Math.Ceiling(remainingTime / (GameContainer.ClientConfig.Get<int>(ClientConfigKey.DIAMOND_SPEED_UP_MINS) * 60 * 1000));
                return cost;
            }
        }

        
    }
}
