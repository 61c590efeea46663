/*
 * Shows one unit card in the co-op team selection screen and passes taps on it to the screen's
 * menu. On awake it finds its number labels, adds a UICardControll to the card button and points
 * that control's click and long-press handlers back at this object. SetCardInfo fills the card and
 * its labels from a MonsterJoin, showing zeros when there is no data. OnCardClick and
 * OnCardLongPress play the accept sound and ask the CoopTeamSelectMenu found at awake to show the
 * unit's details.
 */
using UnityEngine;

public class CoopTeamSelectMenuCard : UIControllBase
{
	//--------------------------------------------------------------------
	//	メンバ変数
	//--------------------------------------------------------------------
	private CoopTeamSelectMenu ctsm;
	private UIButton UI_parts_card;
    private UICardControll cardCtrl;
    private UILabel attack_num;
    private UILabel power_num;
    private UILabel HP_number;

	//--------------------------------------------------------------------
	//	外部向け関数群
	//--------------------------------------------------------------------
    public MonsterJoin monsterJoin { get { return cardCtrl.monsterJoin; } }
    public void SetButtonMethod(GameObject target, string clickmethod, string longpressmethod)
    {
    }

    public void SetCardInfo(MonsterJoin mj)
    {
        // The card control is updated even when mj is null, so a cleared card also clears the
        // control's monster.
        if (cardCtrl != null) { cardCtrl.monsterJoin = mj; }
        // A MonsterJoin without trn counts as empty, and its labels show "0".
        if (mj != null && mj.trn != null)
        {
            if (attack_num != null) { attack_num.text = mj.trn.attack.ToString(); }
            if (power_num != null) { power_num.text = mj.trn.attack.ToString(); }

            if (HP_number != null) { HP_number.text = mj.trn.hitPoint.ToString(); }
        }
        else
        {
            if (attack_num != null) { attack_num.text = "0"; }
            if (power_num != null) { power_num.text = "0"; }
            if (HP_number != null) { HP_number.text = "0"; }
        }
    }

    protected override void awakeControll()
    {
        attack_num = this.getWidget<UILabel>("attack_num");
        power_num = this.getWidget<UILabel>("power_number");
        HP_number = this.getWidget<UILabel>("HP_number");

        UI_parts_card = this.getWidgetContainer<UIButton>("UI_parts_card");
        if (UI_parts_card != null)
        {
            Debug.Log("************** char_btn find {0}", gameObject.name);
            // The click handler names passed below are looked up as methods on this object's
            // GameObject.
            cardCtrl = UI_parts_card.gameObject.AddComponent<UICardControll>();
            cardCtrl.SetViewMode(UICardControll.ViewMode.Normal);
            cardCtrl.LabelParam = UICardControll.LabelParamEnum.Level;
            cardCtrl.SetButtonMethod(gameObject, "OnCardClick", "OnCardLongPress");
        }

        // GameObject.Find only returns active objects, so the selection layout must be active when
        // this card awakes.
        ctsm = GameObject.Find("UI_layout_coopteam_select").GetComponent<CoopTeamSelectMenu>();
    }

    protected override void startControll() {}
    protected override void updateControll() {}

	protected override void destroyControll() {}
    //  カード独自の実装用関数
    public void OnCardClick(UICardControll ucc)
    {
        
        // A tap only reacts to monster cards that have trn data.
        if (ucc.monsterJoin != null && ucc.monsterJoin.trn != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            ctsm.SelectUnitDetail(ucc.monsterJoin);
        }
    }

    /// <summary>
    /// A long press checks monster, then equipment, then item, and only the first one with trn data
    /// is shown.
    /// </summary>
    public void OnCardLongPress(UICardControll ucc)
    {
        if (ucc.monsterJoin != null && ucc.monsterJoin.trn != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            ctsm.SelectUnitDetail(ucc.monsterJoin);
        }
        else if (ucc.equipJoin != null && ucc.equipJoin.trn != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            ctsm.SelectUnitDetail(ucc.equipJoin);
        }
        else if (ucc.itemJoin != null && ucc.itemJoin.trn != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            ctsm.SelectUnitDetail(ucc.itemJoin);
        }
    }
}
