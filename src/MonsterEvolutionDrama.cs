/*
 * Runs the evolution cutscene panel. It shows the base unit or equipment card, the material icons
 * and the old and new limit-break digits, then hands control back to the owning MonsterEvolution
 * when the animation ends. awakeControll resolves the widgets by name and attaches a
 * UICardControll to each material slot it finds. A caller then uses SetReceiver, SetMonster or
 * SetEquip, SetLimitBreakCount and Play. SetMonster and SetEquip fill the slots, blank the base
 * card at once, and fill in its art in a callback once the card's asset bundle has loaded.
 * updateControll polls the Animator each frame; at the end state it plays sounds, sends a result
 * message chosen by the view mode, and hides the panel.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class MonsterEvolutionDrama : UIControllBase
{
    /// <summary>
    /// Chooses which result message updateControll sends at the end state; with None, no message is
    /// sent but the panel is still hidden.
    /// </summary>
    public enum ViewMode
    {
        None,
        Unit,
        Equip,
    };

    /// <summary>
    /// Resolved by child name in awakeControll, so each may be null when the prefab lacks that
    /// child.
    /// </summary>
    private UISprite card;
    private UISprite icon_attribute;
    /// <summary>
    /// The four _before sprites show the old limit-break count and the four plain ones the new
    /// count; each holds one digit position, 0 to 3, in the order SetLimitBreakCount passes them.
    /// </summary>
    private UISprite rebith_1000_before;
    private UISprite rebith_0100_before;
    private UISprite rebith_0010_before;
    private UISprite rebith_0001_before;
    private UISprite rebith_1000;
    private UISprite rebith_0100;
    private UISprite rebith_0010;
    private UISprite rebith_0001;
    private UILabel No_num;
    private UISprite R_card_fream;
    private UISprite SSR_card_fream;
    /// <summary>
    /// Marker transforms whose localPosition is copied onto No_num in the load callback: UR_offset
    /// for UR rarity, the other for every other rarity.
    /// </summary>
    private Transform N_R_SR_SSR_offset;
    private Transform UR_offset;

    /// <summary>
    /// Fetched through the getter on each access rather than cached.
    /// </summary>
    protected MstDefines mstDefines { get { return MstDefinesGetter.GetCommon(); } }

    /// <summary>
    /// Material slots in name order as found in awakeControll; SetMonster and SetEquip fill them by
    /// index.
    /// </summary>
    public System.Collections.Generic.List<UICardControll> materialCards = new System.Collections.Generic.List<UICardControll>();

    protected Animator animator;

    /// <summary>
    /// Written by SetMonster or SetEquip and read by updateControll.
    /// </summary>
    protected ViewMode _viewmode = ViewMode.None;

    /// <summary>
    /// Set through SetReceiver; updateControll sends it a message when the mode is Unit or Equip,
    /// so it must be assigned before the animation ends.
    /// </summary>
    private MonsterEvolution evolutionRoot = null;

    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
    }public void SetReceiver(MonsterEvolution root)
    {
        evolutionRoot = root;
    }public void SetMonster(int base_id, int[] material_ids)
    {
        this._viewmode = ViewMode.Unit;

        // Entries without trn are dropped because the Find below dereferences c.trn.
        List<MonsterJoin> joinList = MonsterManager.JoinOfHaving().Where(c => c.trn != null).ToList();
        List<ItemJoin> joinItem = MonsterManager.JoinOfHavingItem().ToList();
        int count = 0;
        // Walks every id but shows only the first materialCards.Count; with 5 ids and 4 slots,
        // slots 0–3 are filled and count ends at 5.
        while (count < material_ids.Length)
        {
            if (count < this.materialCards.Count)
            {

                // In the tutorial the ItemJoin is built from master data with a fixed category and
                // a count of 1 instead of being looked up among owned items.
                if( SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial )
                {
                    var itemJoin = new ItemJoin
                    {
                        mst = ItemDataGetter.GetItemData(material_ids[count].ToString()),
                        trn = new TrnItem
                        {
                            item_id = material_ids[count].ToString(),
                            category = 2,
                            num = 1,
                        },
                    };

                    NGUITools.SetActive(this.materialCards[count].gameObject, true);
                    this.materialCards[count].itemJoin = itemJoin;
                    this.materialCards[count].LabelParam = UICardControll.LabelParamEnum.None;
                }
                else
                {
                    // Find yields null when no owned item matches, and that null is assigned to
                    // the card.
                    var itemJoin = joinItem.Find(c => c.trn.item_id == material_ids[count].ToString());
                    NGUITools.SetActive(this.materialCards[count].gameObject, true);
                    this.materialCards[count].itemJoin = itemJoin;
                    this.materialCards[count].LabelParam = UICardControll.LabelParamEnum.None;
                }
            }
            ++count;
        }

        // Hides the unused slots; with 2 ids and 4 slots, slots 2 and 3 are hidden.
        for (int index = count; index < materialCards.Count; ++index)
        {
            NGUITools.SetActive(this.materialCards[index].gameObject, false);
        }

        // When no owned unit matches, the base card visuals are left untouched and no bundle is
        // loaded.
        var base_mj = joinList.Find(c => c.trn.userInventoryId == base_id);
        if (base_mj != null)
        {
            // The card is blanked before the asynchronous load, so the previous card's art does
            // not show while the bundle loads.
            if (this.card != null)
            {
                this.card.spriteName = string.Empty;
            }
            if (this.No_num != null)
            {
                this.No_num.text = string.Empty;
            }
            if (this.icon_attribute != null)
            {
                this.icon_attribute.spriteName = string.Empty;
            }
            if (this.R_card_fream != null)
            {
                NGUITools.SetActive(this.R_card_fream.gameObject, false);
            }
            if (this.SSR_card_fream != null)
            {
                NGUITools.SetActive(this.SSR_card_fream.gameObject, false);
            }
            // Runs after the bundle load; the atlas returned here also supplies the attribute icon
            // and, later, the limit-break digit sprites.
            Action cb = () =>
            {
                string key;
                var atlas = CardResManager.Instance.GetAtlas(int.Parse(base_mj.mst.index), out key);
                if (this.card != null)
                {
                    this.card.atlas = atlas;
                    this.card.spriteName = key;
                }
                // The rarity label comes from mstDefines.rare indexed by chara_rare.
                if (this.mstDefines.rare[base_mj.mst.chara_rare] == "UR")
                {
                    if (this.UR_offset)
                    {
                        this.No_num.transform.localPosition = this.UR_offset.transform.localPosition;
                    }
                }
                else
                {
                    if (this.N_R_SR_SSR_offset)
                    {
                        this.No_num.transform.localPosition = this.N_R_SR_SSR_offset.transform.localPosition;
                    }
                }
                // Pads to four digits; for example, chara_book_id 42 gives "No.0042".
                this.No_num.text = string.Format("No.{0:0000}", base_mj.mst.chara_book_id);
                this.icon_attribute.atlas = atlas;
                this.icon_attribute.spriteName = UtilityGame.GetElementSprite(base_mj.mst.chara_element);
                // An empty name from GetElementSprite means there is no icon, so the object is
                // hidden.
                if (this.icon_attribute.spriteName == string.Empty)
                {
                    this.icon_attribute.gameObject.SetActive(false);
                }
                else
                {
                    this.icon_attribute.gameObject.SetActive(true);
                }
                // Only R and SSR have a frame; N, SR and UR show neither.
                if (this.mstDefines.rare[base_mj.mst.chara_rare] == "R")
                {
                    NGUITools.SetActive(this.R_card_fream.gameObject, true);
                    NGUITools.SetActive(this.SSR_card_fream.gameObject, false);
                }
                else if (this.mstDefines.rare[base_mj.mst.chara_rare] == "SSR")
                {
                    NGUITools.SetActive(this.R_card_fream.gameObject, false);
                    NGUITools.SetActive(this.SSR_card_fream.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(this.R_card_fream.gameObject, false);
                    NGUITools.SetActive(this.SSR_card_fream.gameObject, false);
                }
                return;
            };
            // The same parsed index keys both the bundle load and the GetAtlas lookup in the
            // callback.
            CardResManager.Instance.LoadAsyncAssetBundle(int.Parse(base_mj.mst.index), cb);
        }
    }public void SetEquip(int base_id, int[] material_ids)
    {
        // Follows the same steps as SetMonster, but the base is matched by userEquipId and there
        // is no tutorial branch. The number comes from library_id, the icon from atktype and the
        // rarity from mst.rare.
        this._viewmode = ViewMode.Equip;

        List<EquipJoin> joinList = MonsterManager.JoinOfHavingEquip().Where(c => c.trn != null).ToList();
        List<ItemJoin> joinItem = MonsterManager.JoinOfHavingItem().ToList();
        int count = 0;
        while (count < material_ids.Length)
        {
            if (count < this.materialCards.Count)
            {
                var itemJoin = joinItem.Find(c => c.trn.item_id == material_ids[count].ToString());
                NGUITools.SetActive(this.materialCards[count].gameObject, true);
                this.materialCards[count].itemJoin = itemJoin;
                this.materialCards[count].LabelParam = UICardControll.LabelParamEnum.None;
            }
            ++count;
        }

        for(int index = count; index < materialCards.Count; ++index)
        {
            NGUITools.SetActive(this.materialCards[index].gameObject, false);
        }

        var base_ej = joinList.Find(c => c.trn.userEquipId == base_id);
        if (base_ej != null) 
        {
            if (this.card != null)
            {
                this.card.spriteName = string.Empty;
            }
            if (this.No_num != null)
            {
                this.No_num.text = string.Empty;
            }
            if (this.icon_attribute != null)
            {
                this.icon_attribute.spriteName = string.Empty;
            }
            if (this.R_card_fream != null)
            {
                NGUITools.SetActive(this.R_card_fream.gameObject, false);
            }
            if (this.SSR_card_fream != null)
            {
                NGUITools.SetActive(this.SSR_card_fream.gameObject, false);
            }
            Action cb = () =>
            {
                string key;
                var atlas = CardResManager.Instance.GetAtlas(int.Parse(base_ej.mst.index), out key);
                if (this.card != null)
                {
                    this.card.atlas = atlas;
                    this.card.spriteName = key;
                }
                if (this.mstDefines.rare[base_ej.mst.rare] == "UR")
                {
                    if (this.UR_offset)
                    {
                        this.No_num.transform.localPosition = this.UR_offset.transform.localPosition;
                    }
                }
                else
                {
                    if (this.N_R_SR_SSR_offset)
                    {
                        this.No_num.transform.localPosition = this.N_R_SR_SSR_offset.transform.localPosition;
                    }
                }
                this.No_num.text = string.Format("No.{0:0000}", base_ej.mst.library_id);
                this.icon_attribute.atlas = atlas;
                // GetAttacktypeSprite plays the role that GetElementSprite plays for units; an
                // empty result hides the icon.
                this.icon_attribute.spriteName = UtilityGame.GetAttacktypeSprite(base_ej.mst.atktype);
                if (this.icon_attribute.spriteName == string.Empty)
                {
                    this.icon_attribute.gameObject.SetActive(false);
                }
                else
                {
                    this.icon_attribute.gameObject.SetActive(true);
                }
                if (this.mstDefines.rare[base_ej.mst.rare] == "R")
                {
                    NGUITools.SetActive(this.R_card_fream.gameObject, true);
                    NGUITools.SetActive(this.SSR_card_fream.gameObject, false);
                }
                else if (this.mstDefines.rare[base_ej.mst.rare] == "SSR")
                {
                    NGUITools.SetActive(this.R_card_fream.gameObject, false);
                    NGUITools.SetActive(this.SSR_card_fream.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(this.R_card_fream.gameObject, false);
                    NGUITools.SetActive(this.SSR_card_fream.gameObject, false);
                }
                return;
            };
            CardResManager.Instance.LoadAsyncAssetBundle(int.Parse(base_ej.mst.index), cb);
        }
    }
    
    
    /// <summary>
    /// Makes two passes over the four digit positions: the first shows oldlimitbreakCount on the
    /// _before sprites, the second shows nowlimitbreakCount on the plain ones.
    /// </summary>
    public void SetLimitBreakCount(int nowlimitbreakCount, int oldlimitbreakCount, int maxlimitbreakCount)
    {
        // whichNum picks the digit sprite; GetLimitBreakIconSprite supplies that position's sprite
        // name from the count and the maximum, and an empty name hides the sprite.
        for (int whichNum = 0; whichNum <= 3; whichNum++)
        {
            UISprite sprite = null;

            switch (whichNum)
            {
                case 0:
                    sprite = this.rebith_1000_before;
                    break;
                case 1:
                    sprite = this.rebith_0100_before;
                    break;
                case 2:
                    sprite = this.rebith_0010_before;
                    break;
                case 3:
                    sprite = this.rebith_0001_before;
                    break;
            }
            if (sprite != null)
            {
                string spriteName = string.Empty;

                UtilityGame.GetLimitBreakIconSprite(whichNum, oldlimitbreakCount, maxlimitbreakCount, out spriteName);
                if (!string.IsNullOrEmpty(spriteName))
                {
                    NGUITools.SetActive(sprite.gameObject, true);
                    // Copies whatever atlas the card holds at call time, so the digits match the
                    // base card only after the load callback has set it.
                    sprite.atlas = card.atlas;
                    sprite.spriteName = spriteName;
                }
                else
                {
                    NGUITools.SetActive(sprite.gameObject, false);
                }
            }
        }

        // Repeats the first pass for the new count.
        for (int whichNum = 0; whichNum <= 3; whichNum++)
        {
            UISprite sprite = null;

            switch (whichNum)
            {
                case 0:
                    sprite = this.rebith_1000;
                    break;
                case 1:
                    sprite = this.rebith_0100;
                    break;
                case 2:
                    sprite = this.rebith_0010;
                    break;
                case 3:
                    sprite = this.rebith_0001;
                    break;
            }
            if (sprite != null)
            {
                string spriteName = string.Empty;

                UtilityGame.GetLimitBreakIconSprite(whichNum, nowlimitbreakCount, maxlimitbreakCount, out spriteName);
                if (!string.IsNullOrEmpty(spriteName))
                {
                    NGUITools.SetActive(sprite.gameObject, true);
                    sprite.atlas = card.atlas;
                    sprite.spriteName = spriteName;
                }
                else
                {
                    NGUITools.SetActive(sprite.gameObject, false);
                }
            }
        }

    }


    /// <summary>
    /// Shows the panel and plays the legacy Animation component when one is attached; end detection
    /// still relies on the Animator in updateControll.
    /// </summary>
    public void Play()
    {
        SetView(true);

        if (this.animation != null)
        {
            this.animation.Play();
        }
    }

    /// <summary>
    /// Bound to the panel's onClick in awakeControll; its effect depends on the Animator
    /// controller's transitions for the "skip" trigger.
    /// </summary>
    private void OnSkip()
    {
        if (this.animator != null)
        {
            this.animator.SetTrigger("skip");
        }
    }
    
    /// <summary>
    /// Resolves every widget and slot once; the other methods assume this has already run.
    /// </summary>
    protected override void awakeControll()
    {        
        this.card = this.getWidget<UISprite>("card");
        this.icon_attribute = this.getWidget<UISprite>("icon_attribute");        
        this.rebith_1000_before = this.getWidget<UISprite>("rebith_1000_before");
        this.rebith_0100_before = this.getWidget<UISprite>("rebith_0100_before");
        this.rebith_0010_before = this.getWidget<UISprite>("rebith_0010_before");
        this.rebith_0001_before = this.getWidget<UISprite>("rebith_0001_before");
        this.rebith_1000 = this.getWidget<UISprite>("rebith_1000");
        this.rebith_0100 = this.getWidget<UISprite>("rebith_0100");
        this.rebith_0010 = this.getWidget<UISprite>("rebith_0010");
        this.rebith_0001 = this.getWidget<UISprite>("rebith_0001");
        this.No_num = this.getWidget<UILabel>("No_num");
        this.R_card_fream = this.getWidget<UISprite>("R_card_fream");
        this.SSR_card_fream = this.getWidget<UISprite>("SSR_card_fream");
        this.N_R_SR_SSR_offset = findTransform("N_R_SR_SSR_offset");
        this.UR_offset = findTransform("UR_offset");

        // Slot names are one-based and two-digit, so index 0 looks up "UI_parts_Icon_01"; missing
        // slots are skipped, which can leave materialCards shorter than _evolution_material_max
        // with later slots shifted down.
        for (int index = 0; index < Define._evolution_material_max; ++index)
        {
            Transform find_transform = this.transform.Find(string.Format("UI_parts_Icon_{0:00}", index + 1));
            if (find_transform != null)
            {
                // A fresh UICardControll is added on each awake and kept in the list.
                UICardControll component = find_transform.gameObject.AddComponent<UICardControll>();
                this.materialCards.Add(component);
            }
        }

        AddEventTrigger(gameObject, this, "OnSkip", "onClick");        

        // Without an Animator, neither skipping nor end detection happens.
        this.animator = this.GetComponent<Animator>();
    }    
    protected override void startControll()
    { }    
    /// <summary>
    /// Checks the state of layer 0 each frame.
    /// </summary>
    protected override void updateControll()
    {
        if (this.animator != null)
        {
            AnimatorStateInfo info = this.animator.GetCurrentAnimatorStateInfo(0);
            // The state check stays true while in the end state, but SetView(false) deactivates
            // the object and Unity stops calling Update on inactive objects, so this block runs
            // once per playthrough.
            if (info.IsName("Base Layer.end"))
            {
                SystemBase<AudioManager2>.Instance.ReqSE("se_MixEvo");
                SystemBase<AudioManager2>.Instance.ReqVoice("Voice_MixArousal");

                // Unit and Equip route to different result screens on the receiver; None sends
                // nothing.
                switch (this._viewmode)
                {
                    case ViewMode.Unit:
                        evolutionRoot.SendMessage("GoToResult");
                        break;
                    case ViewMode.Equip:
                        evolutionRoot.SendMessage("GoToEquipResult");
                        break;
                }
                SetView(false);
            }
        }
    }    
    protected override void destroyControll()
    { }
};
