/*
 * Holds one limit-break entry and the fraction of its required materials the player currently
 * owns. CalcEvolPossibleRate must run before isHaveAllMaterial is read, because it is the only
 * method that refreshes materialRate from the player's items.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EvolutionConfirmationData
{
	public LimitBreak limitBreakInfo;
	public float materialRate;

	public EvolutionConfirmationData() {
		limitBreakInfo = null;
		materialRate	= 0.0f;
	}

	public EvolutionConfirmationData(LimitBreak info) {
		limitBreakInfo	= info;
		materialRate	= 0.0f;
	}

    public bool isHaveAllMaterial { get { return 1.0f <= materialRate; } }
	/// <summary>
	/// A missing limit-break entry reports a price of 0.
	/// </summary>
	public int Price { get { return (limitBreakInfo != null) ? limitBreakInfo.synthetic_cost : 0; } }

	public void CalcEvolPossibleRate () {
		if (limitBreakInfo != null) {
			List<ItemJoin> joinList = MonsterManager.JoinOfHavingItem(null, null, true).ToList();
			int reqTotalSum = 0;
			int hasTotalSum = 0;
			var materialData = limitBreakInfo.GetMaterialDic();
			foreach( var mat in materialData) {
				reqTotalSum += mat.Value;

				ItemJoin ij = joinList.Find((ItemJoin c) => { return c.mst.index == mat.Key; });
				if (ij != null && ij.trn != null) {
					// The owned count is capped at the requirement, so surplus of one material
					// cannot make up for a shortage of another.
					if (ij.trn.num < mat.Value)
						hasTotalSum += ij.trn.num;
					else
						hasTotalSum += mat.Value;
				}
			}
			// Example: require A×3 and B×2 while owning A×5 and B×1; hasTotalSum is 3+1=4 and
			// reqTotalSum is 5, giving 0.8.
			materialRate = (float)hasTotalSum/(float)reqTotalSum;
		} else {
			materialRate = 0.0f;
		}	
	}
}
