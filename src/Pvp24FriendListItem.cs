/*
 * Shows one cooperating player in the PvP24 list. The background is chosen by the leader monster's
 * race, a badge by the entry type, and the points are displayed before the base class fills in the
 * remaining friend data. The OK button forwards the entry to Pvp24Root for team selection, and
 * card taps open the unit detail there.
 */
using UnityEngine;

public class Pvp24FriendListItem : FriendItemBase {

	private UISprite Sprite_bg;
	private UISprite Sprite_friend_info;
	private UILabel friend_point_num;
	private UIButton UI_parts_card;

	private Pvp24Root pvp24Root;
	
	public void SetReceiver(Pvp24Root root){
		pvp24Root = root;
	}
	
    public void SetView(bool flag){
        NGUITools.SetActive(gameObject, flag);
	}

	public void SetQooperData(QuestCooper cooperdata){
		if (cooperdata == null) {
			return;
		}

		if (Sprite_bg != null) {
			var mstMonster = MstMonsterGetter.GetMstMonster(cooperdata.inventoryLeader.inventoryId.ToString());
			if (mstMonster != null)
			{
				// HUMAN selects the INV background, and GHOUL or any other race value selects the
				// GHL background.
				switch ((ChrDefine.eRace)(mstMonster.chara_race))
				{
				case ChrDefine.eRace.HUMAN:
					Sprite_bg.spriteName = "friend_sel_INV";        //+　ヒューマン
					break;
				case ChrDefine.eRace.GHOUL:
				default:
					Sprite_bg.spriteName = "friend_sel_GHL";		//+ グール
					break;
				}
			}
		}

		if (Sprite_friend_info != null) {
			// Type 2 selects the friend badge and every other type selects the guest badge.
			if (cooperdata.type == 2)
			{
				Sprite_friend_info.spriteName = "info_friend";      //+　友達
			}
			else
			{
				Sprite_friend_info.spriteName = "info_guest";       //+　ゲスト
			}
		}

		if (friend_point_num != null) {
			friend_point_num.text = cooperdata.point.ToString();
		}

		// Passes the entry to FriendItemBase, which keeps it in _frienddata for OnOk to read.
		SetFriendData (cooperdata, false);
	}

	void OnOk(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		if (pvp24Root != null) {
			// The as cast yields null if the stored data is not a QuestCooper, and ReqTeamSelect
			// then receives null.
			pvp24Root.ReqTeamSelect((_frienddata as QuestCooper));
		}
	}

    protected override void awakeControll()
    {
		base.awakeControll ();

		Sprite_bg = getWidget<UISprite>("bg");
		Sprite_friend_info = getWidget<UISprite>("friend_info");
		friend_point_num = getWidget<UILabel>("friend_point_num");
		UI_parts_card = getWidgetContainer<UIButton>("UI_parts_card");

        if (UI_parts_card != null)
        {
            // Assigns the inherited uiCardControll, and routes card taps and long presses by name
            // to the overrides below.
            uiCardControll = UI_parts_card.gameObject.AddComponent<UICardControll>();
            uiCardControll.SetViewMode(UICardControll.ViewMode.Normal);
            uiCardControll.SetButtonMethod(gameObject, "OnCardClick", "OnCardLongPress");
        }

		UIButton btn = getWidgetContainer<UIButton>("btn");
		
		if (btn != null)
		{
			AddEventTrigger(btn.gameObject, this, "OnOk", "onClick");
		}
    }

    /// <summary>
    /// A card without a monsterJoin ignores taps. A tap and a long press do the same thing.
    /// </summary>
    protected override void OnCardClick(UICardControll ucc)
    {
		if (ucc.monsterJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            pvp24Root.SelectUnitDetail(ucc.monsterJoin);
        }
    }
    protected override void OnCardLongPress(UICardControll ucc)
    {
		if (ucc.monsterJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            pvp24Root.SelectUnitDetail(ucc.monsterJoin);
        }
    }
}
