using UnityEngine;

/// <summary>
/// Equipment list of the arousal screen: a tap picks the equipment to awake, a long press opens its
/// detail; equipment at the awake limit can't be picked.
/// </summary>
public class EquipArousalList : TrnEquipListBase
{
	MonsterArousal arousalRoot;

	/// <summary>Turns the list's cameras on or off; the list object stays as it is.</summary>
	public override void SetView(bool flag)
	{
		SetCameraEnable(flag);
	}

	public void SetReceiver(MonsterArousal root)
	{
		arousalRoot = root;
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		if (arousalRoot != null && ucc.equipJoin != null && ucc.equipJoin.trn != null)
		{
			arousalRoot.SelectEquip(ucc.equipJoin);
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		}
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		if (arousalRoot != null && ucc.equipJoin != null && ucc.equipJoin.trn != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			arousalRoot.SelectUnitDetail(ucc.equipJoin, true);
		}
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		var ucc = cardBase.uiCardControll;
		var ej = cardBase.equipJoin;
		if (ucc != null && ej != null && ej.trn != null)
		{
			ucc.SetButtonEnable(ej.trn.awkCount < 999);
			ucc.CardState = UICardControll.CardViewState.CardDefault;
			ucc.CardState = UICardControll.CardViewState.GrayMaskOff;
		}
	}
}
