using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equipment list of the evolution screen: equipment that has a limit-break step (LimitBreak table,
/// keyed by the equipment's master id) can be picked; a tap hands it with the step's data to the screen.
/// </summary>
public class EquipEvolutionList : TrnEquipListBase
{
	private MonsterEvolution evolutionRoot;
	private MonsterEvolutionExecution evolutionExecution;

	/// <summary>Turns the list's cameras on or off; the list object stays as it is.</summary>
	public override void SetView(bool flag)
	{
		SetCameraEnable(flag);
	}

	public void SetReceiver(MonsterEvolution root, MonsterEvolutionExecution execution)
	{
		evolutionRoot = root;
		evolutionExecution = execution;
	}

	public void ListReset()
	{
	}

	/// <summary>The step of the equipment's next limit break, or null when it has none.</summary>
	private EvolutionConfirmationData GetEvolutionConfirmationData(EquipJoin ej)
	{
		List<LimitBreak> steps = new List<LimitBreak>();
		foreach (var lb in ILoadJsonUserDefault<LimitBreak>.GetInstance().GetAll()) {
			if (lb.Value.mst_id == ej.mst.index) {
				steps.Add(lb.Value);
			}
		}
		if (ej.trn.limitbreakCount < steps.Count - 1) {
			return new EvolutionConfirmationData(steps[ej.trn.limitbreakCount]);
		}
		return null;
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		if (evolutionRoot != null && ucc.equipJoin != null && ucc.equipJoin.trn != null) {
			EvolutionConfirmationData data = GetEvolutionConfirmationData(ucc.equipJoin);
			if (data != null) {
				evolutionRoot.SelectEquipEvolution(ucc.equipJoin, data);
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			}
		}
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		if (evolutionRoot != null && ucc.equipJoin != null && ucc.equipJoin.trn != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			evolutionRoot.SelectUnitDetail(ucc.equipJoin, true);
		}
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		UICardControll uicard = cardBase.uiCardControll;
		if (uicard != null && cardBase.equipJoin != null && cardBase.equipJoin.trn != null) {
			uicard.LabelParam = UICardControll.LabelParamEnum.Level;
			uicard.SetButtonEnable(GetEvolutionConfirmationData(cardBase.equipJoin) != null);
		}
	}
}
