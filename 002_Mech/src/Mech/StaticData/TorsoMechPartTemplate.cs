/*
 * Torso part template: the overridden property reports MechPartType.TORSO, and the class adds
 * TorsoType, Hp, Evade and Speed values.
 */
using UnityEngine;
using Mech.UI;
using Mech.UI.Localization;
using Mech.Network;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.Stats;

namespace Mech.StaticData {
public class TorsoMechPartTemplate : MechPartTemplate
{ 
	public override MechPartType MechPartType
	{
		get { return MechPartType.TORSO; }
	}
	
	public TorsoType TorsoType;
	public int		Hp;
	public int		Evade;
	public int		Speed;
}
}
