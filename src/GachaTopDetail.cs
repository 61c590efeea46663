/*
 * Shows a detail panel for a gacha page, listing each rarity's share of the draw odds and the
 * prize cards. awakeControll finds the close button and hides the template row in each of two
 * grids. SetParam then fills both lists from prize data already on the page data. If that data is
 * absent, it adds a loader component whose onFinish callback, ApiResult, stores the fetched list
 * and fills them then. Filling clones a template per entry, sorts by rarity from highest down, and
 * asks the grids and scroll view to lay themselves out again. Closing plays a cancel sound and
 * destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaTopDetail : UIControllBase {
	#region UI item

	private GameObject btn_close = null;

	private GameObject probability_origin = null;

	private GameObject item_origin = null;

	private UIGrid gridprobabilityList = null;

	private UIGrid gridCardNameList = null;

	private UILabel Label_title = null;

	#endregion


	private GachaTopMenu.PageData _pageData = null;

	protected override void awakeControll() {
		var buttonClose = getWidgetContainer<UIButton>("btn_close").transform;
        if (buttonClose) {
			btn_close = buttonClose.gameObject;
			AddEventTrigger(btn_close, this, "OnClose", "onClick");
		}

		// 確率リスト取得
		gridprobabilityList = getWidgetContainer<UIGrid>("grid_probability");
		// Templates are children found by name and deactivated so they serve only as clone
		// sources; if one is missing its field stays null and the matching fill method does
		// nothing.
		var prob_orig = gridprobabilityList.transform.Find("probability_01");
		if (prob_orig) {
			probability_origin = prob_orig.gameObject;
			NGUITools.SetActive(probability_origin, false);
		}

		// 専用カードリスト取得
		gridCardNameList = getWidgetContainer<UIGrid>("grid");
		var item_orig = gridCardNameList.transform.Find("item_01");
		if (item_orig) {
			item_origin = item_orig.gameObject;
			NGUITools.SetActive(item_origin, false);
		}

		Label_title = getWidget<UILabel>("Label_title");
	}

	protected override void startControll() {
	}

	protected override void updateControll() {
	}

	protected override void destroyControll() {
	}

	/// <summary>閉じるボタン</summary>
	private void OnClose() {
		// Shared by the close button and the back key.
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		Destroy(gameObject);
	}

	/// <summary>ラベルとかリスト作る</summary>
	private void SetPrizeListParam(GachaTopMenu.PageData pageData) {
		if (Label_title && pageData.onceGacha != null) {
			Label_title.text = pageData.onceGacha.name;
		}

		setProbability(pageData);
		setItem(pageData);

		// Run after both grids are filled so the scroll view measures the new content.
		UIScrollView scroll_view = findMonoBehaviour<UIScrollView>("scroll_view", false);
		if (null != scroll_view) {
			scroll_view.UpdatePosition();
		}
	}

    /// <summary>確率</summary>
    private void setProbability(GachaTopMenu.PageData pageData) {
		if (null != probability_origin && null != pageData.gachaPrizeList) {
			// ソート
			List<GetGachaPrizeList.RarityInfo> list = pageData.gachaPrizeList.rarityInfo;
            // Sorts the list held by the page data in place, so its order changes for every later
            // reader too.
            list.Sort((GetGachaPrizeList.RarityInfo x, GetGachaPrizeList.RarityInfo y) => y.rarity - x.rarity);
			// 合計を求める
			int ratioSum = 0;
			foreach (GetGachaPrizeList.RarityInfo info in list) {
				ratioSum += info.ratio;
			}
			// リスト化
			int i = 0;
			foreach (GetGachaPrizeList.RarityInfo info in list) {
				GameObject item = Instantiate(probability_origin) as GameObject;
				SetParent(item, gridprobabilityList.gameObject);
				item.name = i.ToString();
				NGUITools.SetActive(item, true);
				// レア度
				UILabel Label_rare = item.transform.FindChild("Label_rare").GetComponent<UILabel>();
				string temp = string.Empty;
				// Rarity is written as that many '0' characters: rarity 3 gives "000", rarity 0
				// gives an empty label.
				Label_rare.text = temp.PadLeft(info.rarity, '0');
				// 確率
				UILabel Label_probability = item.transform.FindChild("Label_probability").GetComponent<UILabel>();
				// Each ratio is divided by the sum of all ratios: ratios 5, 15 and 80 sum to 100
				// and show 0.05, 0.15 and 0.80 formatted as percentages. A zero sum leaves every
				// row at 0.
				float percent = 0.0f;
				if (ratioSum > 0) {
					percent = (float)info.ratio / (float)ratioSum;
				}
				Label_probability.text = percent.ToString("P");
				i++;
			}
			// Asks the grid to lay out the rows just added.
			gridprobabilityList.repositionNow = true;
		}
	}

    /// <summary>専用カード</summary>
    private void setItem(GachaTopMenu.PageData pageData) {
		if (null != item_origin && null != pageData.gachaPrizeList) {
			// 図鑑データ
			Dictionary<string, MstMonster> monsterTablde = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
			// ソート
			List<GetGachaPrizeList.PrizeInfo> list = pageData.gachaPrizeList.prizeInfo;
            list.Sort((GetGachaPrizeList.PrizeInfo x, GetGachaPrizeList.PrizeInfo y) => y.rarity - x.rarity);
			// リスト化
			int i = 0;
			foreach (GetGachaPrizeList.PrizeInfo info in list) {
				// One row per RatioInfo entry, so a prize with several entries gives several rows
				// sharing its rarity; i counts across all prizes so row names stay distinct.
				foreach (GetGachaPrizeList.PrizeInfo.RatioInfo ratio in info.ratioInfo) {
					GameObject item = Instantiate(item_origin) as GameObject;
					SetParent(item, gridCardNameList.gameObject);
					item.name = i.ToString();
					NGUITools.SetActive(item, true);
					// アイコン
					UISprite icon = item.transform.FindChild("icon").gameObject.GetComponent<UISprite>();
					icon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(ratio.inventoryId);
					icon.GetComponent<UIWidget>().SetDimensions(110, 110);
					// レア度
					UILabel Label_rare = item.transform.FindChild("Label_rare").GetComponent<UILabel>();
					string temp = string.Empty;
					Label_rare.text = temp.PadLeft(info.rarity, '0');

					// The master table is keyed by the id as a string; with no match the row keeps
					// the template's sprite name and label text, though the atlas is already set.
					if (monsterTablde.ContainsKey(ratio.inventoryId.ToString())) {
						icon.spriteName = monsterTablde[ratio.inventoryId.ToString()].image;
						// キャラ名
						UILabel Label_name = item.transform.FindChild("Label_name").GetComponent<UILabel>();
						Label_name.text = monsterTablde[ratio.inventoryId.ToString()].name;
						// クラブ名
						UILabel Label_club = item.transform.FindChild("Label_club").GetComponent<UILabel>();
						Label_club.text = monsterTablde[ratio.inventoryId.ToString()].group;
					}

					i++;
				}
			}
			gridCardNameList.repositionNow = true;
		}
	}

	/// <summary>リストPrizeInfoを取得</summary>
	private void ApiResult(GetGachaPrizeList gachaPrizeList) {
		// A result that arrives before SetParam, or after SetParam(null), is ignored.
		if (_pageData != null) {
			_pageData.gachaPrizeList = gachaPrizeList;

			SetPrizeListParam(_pageData);
		}
	}

	public void SetParam(GachaTopMenu.PageData pageData) {
		_pageData = pageData;
		if (_pageData == null) {
			return;
		}

		if (_pageData.gachaPrizeList != null) {
			// 確率、専用カード一覧
			SetPrizeListParam(_pageData);
		} else if (0 <= _pageData.gachaId) {
			// gacha_idでprizeInfo取得
			LoadJsons_GetGachaPrizeList getGachaPrizeList = gameObject.AddComponent<LoadJsons_GetGachaPrizeList>();
			Debug.Log("pageData.gachaId={0}", new object[] { pageData.gachaId });
			getGachaPrizeList.gacha_id = pageData.gachaId;
			getGachaPrizeList.onFinish = this.ApiResult;
		}
	}

	public void PushBackKey() {
		OnClose();
	}
}
