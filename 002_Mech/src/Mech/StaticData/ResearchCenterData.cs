/*
 * Research center templates keyed by int, held in an initially empty dictionary.
 */
using System.Collections.Generic;
namespace Mech.StaticData
{
    public class ResearchCenterData
    {
        public Dictionary<int, ResearchCenterTemplate> ResearchCenterList = new Dictionary<int, ResearchCenterTemplate>();
    }
}
