/*
 * Shows one helper in the list and reports the player's choice to the quest root. SetQooperData
 * styles the entry from the leader's race, the helper type and its points, then hands the rest to
 * the base SetFriendData. The select button sends the helper to team selection, while a tap or
 * long press on the card opens that card's detail.
 */
using UnityEngine;

public class PvpFriendListItem : FriendItemBase
{
	private UISprite Sprite_bg = null;

	private UISprite Sprite_friend_info = null;

	private UILabel friend_point_num = null;

	private UIButton UI_parts_card = null;

	private PvpQuestRoot pvpQuestRoot = null;

	public void SetReceiver(PvpQuestRoot root)
	{
		this.pvpQuestRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(base.gameObject, flag);
	}

	public void SetQooperData(QuestCooper cooperdata)
	{
		if (cooperdata == null)
		{
			return;
		}
		if (this.Sprite_bg != null)
		{
			MstMonster mstMonster = MstMonsterGetter.GetMstMonster(cooperdata.inventoryLeader.inventoryId.ToString());
			if (mstMonster != null)
			{
				// Only HUMAN gets the INV background; GHOUL and every other race use the GHL one.
				switch ((ChrDefine.eRace)mstMonster.chara_race)
				{
				case ChrDefine.eRace.GHOUL:
					this.Sprite_bg.spriteName = "friend_sel_GHL";
					break;
				case ChrDefine.eRace.HUMAN:
					this.Sprite_bg.spriteName = "friend_sel_INV";
					break;
				default:
					this.Sprite_bg.spriteName = "friend_sel_GHL";
					break;
				}
			}
		}
		if (this.Sprite_friend_info != null)
		{
			// Type 2 shows the friend marker, and every other type shows the guest marker.
			if (cooperdata.type == 2)
			{
				this.Sprite_friend_info.spriteName = "info_friend";
			}
			else
			{
				this.Sprite_friend_info.spriteName = "info_guest";
			}
		}
		if (this.friend_point_num != null)
		{
			this.friend_point_num.text = cooperdata.point.ToString();
		}
		this.SetFriendData(cooperdata, false);
	}

	private void OnOk()
	{
		AudioManager2.Instance.ReqSE("se_Accept", null);
		if (this.pvpQuestRoot != null){
			// _frienddata comes from the base class, and the as-cast passes null when it is not a
			// QuestCooper.
			this.pvpQuestRoot.ReqTeamSelect(this._frienddata as QuestCooper);
		}
	}

	protected override void awakeControll()
	{
		base.awakeControll();
		this.Sprite_bg = this.getWidget<UISprite>("bg");
		this.Sprite_friend_info = this.getWidget<UISprite>("friend_info");
		this.friend_point_num = this.getWidget<UILabel>("friend_point_num");
		this.UI_parts_card = this.getWidgetContainer<UIButton>("UI_parts_card");
		if (this.UI_parts_card != null){
			this.uiCardControll = this.UI_parts_card.gameObject.AddComponent<UICardControll>();
			this.uiCardControll.SetViewMode(UICardControll.ViewMode.Normal);
			// Clicks and long presses on the card call OnCardClick and OnCardLongPress on this
			// object by name.
			this.uiCardControll.SetButtonMethod(base.gameObject, "OnCardClick", "OnCardLongPress");
		}
		UIButton widgetContainer = this.getWidgetContainer<UIButton>("btn");
		if (widgetContainer != null){
			base.AddEventTrigger(widgetContainer.gameObject, this, "OnOk", "onClick");
		}
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		// SetReceiver must have run before a card is tapped. Cards with no monsterJoin are
		// ignored.
		if (ucc.monsterJoin != null){
			AudioManager2.Instance.ReqSE("se_Accept", null);
			this.pvpQuestRoot.SelectUnitDetail(ucc.monsterJoin);
		}
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		if (ucc.monsterJoin != null){
			AudioManager2.Instance.ReqSE("se_Accept", null);
			this.pvpQuestRoot.SelectUnitDetail(ucc.monsterJoin);
		}
	}
}
