/*
 * The header for the awakening list. During awake it finds the MonsterArousal on its parent,
 * registers itself there, sets a localized title, and wires the first two tabs to press handlers.
 * Each handler plays a sound and uses SendMessage to make the owner switch between the card list
 * and the equipment list. The tab counts, the third tab and the reset and decision buttons are
 * hidden.
 */
using UnityEngine;
public class MonsterArousalListTopMenu : TrnMonsterListTopMenuBase
{
    MonsterArousal arousalRoot;

    /// <summary>
    /// 受け取り側を引き受け(Sendイメージ)
    /// </summary>
    /// <param name="root"></param>
    public void SetReceiver(MonsterArousal root)
    {
        arousalRoot = root;
    }

    /// <summary>
    /// タブクリック
    /// </summary>
    private void OnTub01()
    {
        if (arousalRoot != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
            arousalRoot.SendMessage("GoToCardList");
        }
    }
    /// <summary>
    /// タブクリック
    /// </summary>
    private void OnTub02()
    {
        if (arousalRoot != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
            arousalRoot.SendMessage("GoToEquipList");
        }
    }

    protected override void awakeControll()
    {
        base.awakeControll();
        // Only the immediate parent is searched. If it has no MonsterArousal, both tabs do nothing
        // because the handlers check for null.
        arousalRoot = transform.parent.GetComponent<MonsterArousal>();

        if (arousalRoot != null)
        {
            arousalRoot.SetArousalListTopMenu(this);
        }

        var ttl = Messages.get(LocationEntityBase<Lobby_Monster>.getInstance().transform, "Monster.ArousalListTitle");

        // The default title stays when the lookup returns empty.
        if (!string.IsNullOrEmpty(ttl))
        {
            SetTitle(ttl);
        }

        if (tub_01 != null)
        {
            // The handler is bound by name, so "OnTub01" must match the private method above.
            AddEventTrigger(tub_01.gameObject, this, "OnTub01", "onPress");
        }
        if (tub_02 != null)
        {
            AddEventTrigger(tub_02.gameObject, this, "OnTub02", "onPress");
        }
        //タブ上の保持数が多い為非表示
        NGUITools.SetActive(tub1_num_base.gameObject, false);
        NGUITools.SetActive(tub2_num_base.gameObject, false);
        // Only the third tab is null-checked before hiding. The other widgets must be assigned.
        if (tub_03 != null)
        {
            NGUITools.SetActive(tub_03.gameObject, false);
        }
        NGUITools.SetActive(btn_reset.gameObject, false);
        NGUITools.SetActive(btn_decision.gameObject, false);
    }
}
