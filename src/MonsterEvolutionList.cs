/*
 * Drives the card list used to pick a monster for limit breaking. At awake it builds a table of
 * limit-break entries grouped by master id, and callers index each group by the card's limit-break
 * count. CardBaseSetting uses that table to mark cards that can break right now, and CheckFilter
 * keeps only evolvable card types. Card taps pass the matching entry or item to the
 * MonsterEvolution given through SetReceiver. Until SetReceiver has been called, taps do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using RennoNia;
using Extensions;
using TutorialLogic;

using NguiTween;

/// <summary>
/// 進化モンスター一覧制御
/// </summary>
public class MonsterEvolutionList: TrnMonsterListBase
{
	/// <summary>
	/// Keyed by mst_id. Callers read each list by position as the limit-break count, so entries
	/// keep the order in which ld.GetAll enumerates them.
	/// </summary>
	private Dictionary<string, List<EvolutionConfirmationData>> evolutionConfirmationData;
	/// <summary>
	/// Turns every camera in camraList on or off, along with any UICamera on the same object.
	/// </summary>
	public void SetView(bool flag) {
		camraList.ForEach( (obj) => {
			obj.enabled		= flag;
			UICamera uicamera	= obj.GetComponent<UICamera>();
			if (uicamera != null) {
				uicamera.enabled		= flag;
			}
		} );
	}

	private MonsterEvolution evolutionRoot;
	private MonsterEvolutionExecution evolutionExecution;
	public void SetReceiver(MonsterEvolution root, MonsterEvolutionExecution execution) {
		evolutionRoot = root;
		evolutionExecution = execution;
	}
	/// <summary>
	/// リスト再構築
	/// </summary>
	public void ListReset() {
	}

    /// <summary>
    /// Returns null for an unknown id or for a count at or beyond the list length, rather than
    /// throwing.
    /// </summary>
    public EvolutionConfirmationData GetEvolutionConfirmationData(string mst_id, int limit_count)
    {
        if (evolutionConfirmationData.ContainsKey(mst_id)
            && limit_count < evolutionConfirmationData[mst_id].Count)
        {
            return evolutionConfirmationData[mst_id][limit_count];
        }

        return null;
    }

	/// <summary>
	/// evolutionConfirmationDataを作る
	/// </summary>
	private void CreateEvolutionConfirmationData() {
		// A repeated build clears the existing dictionary and refills it.
		if (evolutionConfirmationData == null)
			evolutionConfirmationData = new Dictionary<string, List<EvolutionConfirmationData>>();
		else
			evolutionConfirmationData.Clear();

		if (evolutionConfirmationData != null) {
			LoadJsons_LimitBreak ld = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
			Dictionary<string, LimitBreak> limitBreakList = ld.GetAll();
			// Two LimitBreak rows sharing one mst_id produce a two-entry list for that id.
			foreach(var limitBreak in limitBreakList) {
				if (!evolutionConfirmationData.ContainsKey(limitBreak.Value.mst_id))
					evolutionConfirmationData.Add(limitBreak.Value.mst_id, new List<EvolutionConfirmationData>());

				{
					// 進化前の情報構成に入れる
					evolutionConfirmationData[limitBreak.Value.mst_id].Add(new EvolutionConfirmationData(limitBreak.Value));
				}
			}
		}
	}

	public override void UpdateCardFavorite() {
		base.UpdateCardFavorite();
	}

	protected override void awakeControll(){
		base.awakeControll();
		// Built during awake so the table exists before any card is set up or clicked.
		CreateEvolutionConfirmationData();
	}

	protected override void startControll(){
		base.startControll();
	}

	protected override void updateControll(){
		base.updateControll();
	}

	protected override void destroyControll(){
		base.destroyControll();
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		if(evolutionRoot != null)
		{
			if (ucc.monsterJoin != null && ucc.monsterJoin.trn != null) {
				// This indexes the table directly, so the card's mstId and limitbreakCount must
				// already be present in it.
				EvolutionConfirmationData eve_data	= evolutionConfirmationData[ucc.monsterJoin.trn.mstId][ucc.monsterJoin.trn.limitbreakCount];
				evolutionRoot.SelectUnitEvolution(ucc.monsterJoin, eve_data);
                SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
                if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
                {
                    // During the tutorial, a level-15 card with no limit breaks selects local step
                    // 1, and any other card selects step 2.
                    if (ucc.monsterJoin.trn.level == 15 && ucc.monsterJoin.trn.limitbreakCount == 0)
                        SystemBase<LobbyTutorialSystem>.Instance.mLocalTutorialStep = 1;
                    else
                        SystemBase<LobbyTutorialSystem>.Instance.mLocalTutorialStep = 2;
                }
			}
		}
	}

	/// <summary>
	/// カードを押したら
	/// </summary>
	/// <param name="ucc"></param>
	protected override void OnCardLongPress(UICardControll ucc) {
        // Long-press details are suppressed while the lobby tutorial runs.
        if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
			return;
		Debug.Log("OnCardLongPress");
		if(evolutionRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.trn != null) {
			evolutionRoot.SelectUnitDetail(ucc.monsterJoin, true);
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		} else if(evolutionRoot != null && ucc.equipJoin != null && ucc.equipJoin.trn != null) {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			evolutionRoot.SelectUnitDetail(ucc.equipJoin, true);
		} else if(evolutionRoot != null && ucc.itemJoin != null && ucc.itemJoin.trn != null) {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			evolutionRoot.SelectUnitDetail(ucc.itemJoin);
		}
	}

	/// <summary>
	/// フィルターチェック
	/// </summary>
	/// <param name="mj">カード</param>
	protected override bool CheckFilter(MonsterJoin mj) {
		bool res = base.CheckFilter(mj);
		// The evolvable-type check applies only to cards that pass the base filter and have master
		// data.
		if (res == true && mj.mst != null) {
			res = UtilityGame.IsCardTypeEvolutionPossible(mj.mst.card_type);
		}
		return res;
	}

	/// <summary>
	/// カード情報を設定する
	/// </summary>
	/// <param name="cardBase"></param>
	protected override void CardBaseSetting(ref CardObjBase cardBase) {
		base.CardBaseSetting(ref cardBase);

		UserProfile	player_profile		= ParameterUserProfile.OwnerProfile;
		MonsterJoin monsterJoin			= cardBase.monsterJoin;
		bool isDeckCard		= false;
		bool isLimitBreakPossible	= false;
		bool isHaveAllMaterial		= false;
		bool isMaxLevel = false;
		bool haveMoney = false;

		if (monsterJoin != null && monsterJoin.mst != null && monsterJoin.trn != null) {
			string mstID								= monsterJoin.mst.index;
			isDeckCard									= DeckUseInventoryIds.Contains(monsterJoin.trn.userInventoryId);
			isLimitBreakPossible						= false;
			EvolutionConfirmationData ei				= null;

			// 最大限界突破よりも下かどうか
			if (evolutionConfirmationData.ContainsKey(mstID) == true && (monsterJoin.trn.limitbreakCount < (evolutionConfirmationData[mstID].Count-1))) {
				ei							= evolutionConfirmationData[mstID][monsterJoin.trn.limitbreakCount];
				isLimitBreakPossible		= true;
			}

			if (ei != null && ei.limitBreakInfo != null) {
				// The rate is recomputed on every card setup, so it reflects the player's current
				// items.
				ei.CalcEvolPossibleRate();
				isHaveAllMaterial			= ei.isHaveAllMaterial;
				if (player_profile != null) {
					haveMoney				= ei.limitBreakInfo.synthetic_cost <= player_profile.money;
				}
				isMaxLevel					= (monsterJoin.trn.level == ei.limitBreakInfo.max_level);
			}
		}

		UICardControll uicard			= cardBase.uiCardControll;
		if (uicard != null) {
			uicard.LabelParam			= UICardControll.LabelParamEnum.Level;
            // The card is highlighted only when all four conditions hold, but its button depends
            // on isLimitBreakPossible alone.
            if (isLimitBreakPossible && isHaveAllMaterial && isMaxLevel && haveMoney)
            {
                uicard.CardState         = UICardControll.CardViewState.CardAwake;
                uicard.LabelRightUp      = "限界突破可能";
			} else {
				uicard.CardState		= UICardControll.CardViewState.CardDefault;
				uicard.LabelRightUp		= "";
			}

			uicard.SetButtonEnable(isLimitBreakPossible);
		}
	}
}
