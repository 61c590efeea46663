/*
 * Builds the rival-selection list for one district. SetParam stores the district and fills the
 * title and the campaign bonus panel. UpdateRivalList fetches the rivals and fills a pool of rows
 * cloned from the hidden list_00 template. A chosen row comes back through SelectRivalData, which
 * sends it to PvpQuestRoot.ReqProgressBattle together with the stored district. updateControll
 * hides the bonus panel and clears campaignFlag once the campaign end date's elapsed time turns
 * positive.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpQuestList : UIControllBase
{
	UILabel title_Label;
	GameObject experience_base;
	UILabel experience_title;
	UILabel experience_number;
	UIGrid grid;
	UIScrollView scrollview;
	GameObject list_00;

	/// <summary>
	/// The row pool only grows; rows beyond the current rival count are hidden rather than
	/// destroyed.
	/// </summary>
	List<PvpQuestListItem> items;

	// 現在見ている対戦区コンポーネント
	private PvpQuestRoot pvpQuestRoot;
	PvpDistrictData _pvpDistrictData = null;


	public PvpQuestList() {}


	public void SetReceiver(PvpQuestRoot root)
	{
		this.pvpQuestRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(this.gameObject, flag);
	}

	public void SetParam(PvpDistrictData data)
	{
		this._pvpDistrictData = data;
		if (data == null) {
			return;
		}

		if (this.experience_base!=null) {
			NGUITools.SetActive(this.experience_base, data.campaignFlag);
		}

		if (data.campaignFlag) {
			if(experience_title!=null)
			{
				if(MstDefinesGetter.GetCommon().pvp23_campaign.ContainsKey(data.campaignType))
				{
					experience_title.text = MstDefinesGetter.GetCommon().pvp23_campaign[data.campaignType];
				}
			}
			if (experience_number != null) {
				experience_number.text = string.Format("{0}", data.campaignValue);
			}
		}

		if (title_Label != null) {
			title_Label.text = string.Format("{0}区　対戦相手選択", data.number);
		}
	}

	public void UpdateRivalList()
	{
		var rivals = PvpDistrictRivalsGetter.GetData();

		if (rivals != null && rivals.rivalList != null) {
			// With 3 pooled rows and 5 rivals, two rows are cloned and all five are shown; with 5
			// rows and 2 rivals, rows 2 to 4 are hidden. A null fetch or list leaves the rows as
			// they were.
			this.CreateListItem(rivals.rivalList.Length);
			for (int i = 0; i < items.Count; i++) {
				items[i].SetReceiver(this);
				if (i < rivals.rivalList.Length) {
					items[i].SetView(true);
					items[i].SetRivalData(rivals.rivalList[i]);
				} else {
					items[i].SetView(false);
				}
			}
		}
		if (scrollview != null) {
			scrollview.UpdateScrollbars(true);
		}
	}

	public void SelectRivalData(PvpDistrictRivalData rivaldata)
	{
		if (this.pvpQuestRoot != null) {
			this.pvpQuestRoot.ReqProgressBattle(this._pvpDistrictData, rivaldata);
		}
	}

	private void CreateListItem(int num)
	{
		// The loop starts at the current pool size, so only the shortfall is cloned, and the names
		// continue the index, for example item_0003.
		for (int i = this.items.Count; i < num; i++) {
			GameObject obj = UnityEngine.GameObject.Instantiate(list_00) as GameObject;
			obj.name = string.Format("item_{0:0000}", i);
			UIControllBase.SetParent(obj, this.grid.gameObject);
			// The template is inactive after awakeControll, so each clone has to be activated
			// explicitly.
			NGUITools.SetActive(obj, true);

			var cnt = obj.AddComponent<PvpQuestListItem>();
			this.items.Add(cnt);
		}
		// This asks the grid to lay the rows out again even when no row was added.
		grid.repositionNow = true;
	}

	//--------------------------------
	// UIControllBase abstract implements
	protected override void awakeControll()
	{
		items = new List<PvpQuestListItem>();
		this.title_Label = this.getWidget<UILabel>("title_Label");
		Transform target = this.findTransform("experience_base");
		if (target != null) {
			this.experience_base = target.gameObject;
		}
		this.experience_title = this.getWidget<UILabel>("experience_title");
		this.experience_number = this.getWidget<UILabel>("experience_number");
		grid = this.getWidgetContainer<UIGrid>("grid");
		if (grid != null) {
			target = this.findTransform(this.grid.gameObject, "list_00");
			if (target != null) {
				list_00 = target.gameObject;
				// Hiding the template keeps it from showing as a row, while it stays the source
				// for the clones.
				NGUITools.SetActive(list_00, false);
			}
		}
		scrollview = this.GetComponentInChildren<UIScrollView>();
	}
	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		if (this._pvpDistrictData != null && this._pvpDistrictData.campaignFlag)
		{
			if (0 < this._pvpDistrictData.campaignEndDate.elapsedTime.TotalMilliseconds)
			{
				this._pvpDistrictData.campaignFlag = false;
				if (this.experience_base != null)
				{
					NGUITools.SetActive(this.experience_base, false);
				}
			}
		}
	}

	protected override void destroyControll()
	{
	}
}
