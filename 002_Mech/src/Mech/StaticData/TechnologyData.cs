/*
 * Indexes technology templates by id and level. TechnologiesList holds all templates in one flat
 * list. The first call to any accessor groups them by Id into arrays where level n sits at index
 * n-1. The index is built only once, so later changes to the list are not seen.
 */
using System.Collections.Generic;
using UnityEngine;
using Mech.UI;
using Mech.UI.Localization;
using Mech.Network;
using Mech.Model.MechParts;
using Mech.StaticData;


namespace Mech.StaticData {
//<summary>
//	Technology Data
//</summary>
public class TechnologyData {

	
	private Dictionary<int, TechnologyTemplate[]> templates;
	private List<int> technologyIds;
	
	public List<TechnologyTemplate> TechnologiesList = new List<TechnologyTemplate>();
	
	// Properties

	public List<int> TechnologyIds {
		get {
			init();
			return technologyIds;
		}
	}

	public int GetMaxLvl(int id) {
		init();
		// Returns the number of levels; an unknown id throws KeyNotFoundException.
		return templates[id].Length;
	}
	
	public TechnologyTemplate GetTechnologyTemplate(int id, int lvl) {
		init();
		if (templates != null && templates.ContainsKey(id)) {
			var templates = this.templates[id];
			// Returns null for an unknown id or a lvl above the count; lvl 2 reads index 1.
			if (lvl <= templates.Length) {
				return templates[lvl - 1];
			}
		}
		return null;
	}
	
	// Privates

	private void init() {
		// Each array's length is the number of templates with that Id, so levels must run from 1
		// to n once each. Id 5 with levels 1, 2 and 3 gives a length-3 array with level 1 at index
		// 0. A gap such as levels 1 and 3 throws IndexOutOfRangeException; a duplicate overwrites
		// a slot and leaves another slot null.
		if (templates == null) {
			Dictionary<int, List<TechnologyTemplate>> templateListMap = new Dictionary<int, List<TechnologyTemplate>>();
			
			foreach (var tech in TechnologiesList) {
				var id = tech.Id;
				if (!templateListMap.ContainsKey(id)) {
					templateListMap[id] = new List<TechnologyTemplate>();
				}
				templateListMap[id].Add(tech);
			}
			
			templates = new Dictionary<int, TechnologyTemplate[]>();
			technologyIds = new List<int>();
			foreach (var templateListEntry in templateListMap) {
				var templateList = templateListEntry.Value.ToArray();
				var templateArray = new TechnologyTemplate[templateList.Length];
				templates[templateListEntry.Key] = templateArray;
				technologyIds.Add(templateListEntry.Key);
				foreach(var template in templateList) {
					templateArray[template.Lvl - 1] = template;
				}
			}
		}
	}


}

public class TechnologyRequirements {
    public  int					Id;                         
    public  int					Lvl;                        
}

public class TechnologyTemplate : Mech.Stats.StatModifierOwner {
    public  int					Id;                         
    public  int					Lvl;                        
    public  string 				Name;                       
    public  string 				Description;                
    public  string 				IconName;
	public 	TechnologyRequirements Reqs = new TechnologyRequirements();
    public  StatModifiers		ShipModifiers = new StatModifiers();
	public	StatModifiers		MechModifiers = new StatModifiers();
}

}
