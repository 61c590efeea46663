/*
 * Builds the PvP district map from up to spot_num child spots, attaches a PvpMapSpot to each one
 * and keys it by its one-based number. SetPvpDistrictList first hides every spot. It then shows
 * and fills only the spots that appear in the fetched district list. A click on a spot reaches
 * OnMapIconClick, which forwards the district data to PvpQuestRoot.SelectMapIcon. awakeControll
 * creates spot_dic, so ResetSpot and SetPvpDistrictList need it to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpMap : UIControllBase
{
	/// <summary>
	/// Only spots whose spot_NN transform was found get a key, so a district number with no spot
	/// has no entry and is skipped by the ContainsKey check.
	/// </summary>
	private Dictionary<int, PvpMapSpot> spot_dic;

	// 現在見ている対戦区コンポーネント
	private PvpQuestRoot pvpQuestRoot;

	// 対戦区の数
	private readonly int spot_num = 23;


	public PvpMap() {}


	public void SetReceiver(PvpQuestRoot root)
	{
		this.pvpQuestRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(this.gameObject, flag);
	}

	public void ResetSpot()
	{
		foreach (KeyValuePair<int, PvpMapSpot> target in this.spot_dic) {
			target.Value.SetView(false);
		}
	}

	/// <summary>
	/// Hiding every spot first means districts missing from the fetched list stay hidden; each
	/// listed spot is shown by its openFlag and then given its data.
	/// </summary>
	public void SetPvpDistrictList()
	{
		//--------------------------------
		// 読み込んだ対戦区データの反映
		this.ResetSpot();

		var data = PvpDistrictListGetter.GetData();

		foreach (PvpDistrictData districtData in data.districtList) {
			if (this.spot_dic.ContainsKey(districtData.number)) {
				this.spot_dic[districtData.number].SetView(districtData.openFlag);
				this.spot_dic[districtData.number].SetParam(districtData);
			}
		}
	}

	// 地図の対戦区アイコンをタッチした時
	private void OnMapIconClick(PvpDistrictData data)
	{
		this.pvpQuestRoot.SelectMapIcon(data);
	}


	//--------------------------------
	// UIControllBase abstract implements
	protected override void awakeControll()
	{
		// The field is static, so this single lookup sets the remaining-time prefix for every
		// PvpMapSpot.
		PvpMapSpot.time_left_title = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.TimeLeft");

		/*
		DragRoot以下のNGUIUtil_ScalableUIRootを破壊する
		*/
		var dragRoot = this.findMonoBehaviour<UIRoot>("DragRoot", false);
		if (dragRoot != null)
		{
			// The true argument includes inactive children, so disabled components are destroyed
			// too.
			var components = dragRoot.gameObject.GetComponentsInChildren<NGUIUtil_ScalableUIRoot>(true);
			foreach (var component in components)
			{
				UnityEngine.Object.Destroy(component);
			}
		}

		this.spot_dic = new Dictionary<int, PvpMapSpot>();
		for (int i = 0; i < this.spot_num; i++) {
			// Names are two-digit and one-based: i = 0 gives spot_01, area_01 and key 1, and i =
			// 22 gives spot_23.
			Transform spot_transform = this.findTransform(string.Format("spot_{0:00}", i + 1));
			UISprite spot_transform_area = this.getWidget<UISprite>(string.Format("area_{0:00}", i + 1));
			if (spot_transform != null) {
				var mapspot = spot_transform.gameObject.AddComponent<PvpMapSpot>();
				mapspot.SetButtonAction(this.OnMapIconClick);
				mapspot.SetTargetArea(spot_transform_area);
				this.spot_dic.Add(i + 1, mapspot);
				mapspot.SetView(false);
			}
		}
	}
	protected override void startControll()
	{
	}
	protected override void updateControll()
	{
	}
	protected override void destroyControll()
	{
	}
}
