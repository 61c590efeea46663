/*
 * Shows the sale totals: gold as unit price plus weapon price, and three trade item counts, each
 * summed from unit and weapon parts, next to how many of each item the player holds. Unit and
 * weapon values live in separate fields, so each setter replaces only its own half and then
 * redraws the shared labels. awakeControll finds the labels by child path or widget name before
 * any setter runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 売却モンスター一覧下部メニュー
/// </summary>
public class MonsterSaleListBottomMenu : UIControllBase
{
	/// <summary>
	/// 獲得G
	/// </summary>
	public UILabel sale_number;
	
	/// <summary>
	/// 選択数
	/// </summary>
	public UILabel select_number;

	/// <summary>
	/// ジェイドかけらL
	/// </summary>
	private UILabel item_301_num;
	/// <summary>
	/// ジェイドかけらM
	/// </summary>
	private UILabel item_201_num;
	/// <summary>
	/// ジェイドかけらS
	/// </summary>
	private UILabel item_101_num;
	
	/// <summary>
	/// 所持数：ジェイドかけらL
	/// </summary>
	private UILabel item_301_num_now;
	/// <summary>
	/// 所持数：ジェイドかけらM
	/// </summary>
	private UILabel item_201_num_now;
	/// <summary>
	/// 所持数：ジェイドかけらS
	/// </summary>
	private UILabel item_101_num_now;

	/// <summary>
	/// The unit fields are filled from the monster list. The weapon fields are filled only through
	/// the weapon setters.
	/// </summary>
	private int unitPrice = 0;
	private int weaponPrice = 0;
	// 101,201,301 : 売却対象のモンスターから獲得できる素材数
	private int unit301Num = 0;
	private int unit201Num = 0;
	private int unit101Num = 0;
	private int weapon301Num = 0;
	private int weapon201Num = 0;
	private int weapon101Num = 0;
	
	/// <summary>
	/// Matched against an item's master index parsed as an int to find the held count.
	/// </summary>
	private enum eItemId
	{
		item101 = 340001,
		item201 = 340002,
		item301 = 340003,
	}
	
	/// <summary>
	/// UI描画の有無を設定する
	/// </summary>
	/// <param name="flag"></param>
	public void SetView(bool flag)
	{
		NGUITools.SetActive(this.gameObject, flag);
	}

	public void SetUnitPrice(int price)
	{
		unitPrice = price;
		SetSaleNum();
	}
	public void SetWeaponPrice(int price)
	{
		weaponPrice = price;
		SetSaleNum();
	}
	public void SetUnitTradeItemNum(List<int> tradeItemNum)
	{
		if (tradeItemNum != null) {
			// Missing entries read as 0, and a null list zeroes all three. For example, {4} gives
			// 101=4, 201=0 and 301=0.
			unit101Num = 0 < tradeItemNum.Count ? tradeItemNum [0] : 0;
			unit201Num = 1 < tradeItemNum.Count ? tradeItemNum [1] : 0;
			unit301Num = 2 < tradeItemNum.Count ? tradeItemNum [2] : 0;
		} else {
			unit101Num = 0;
			unit201Num = 0;
			unit301Num = 0;
		}
	
		SetTradeItemNum();
	}
	
	public void SetWeaponTradeItemNum(List<int> tradeItemNum)
	{
		if (tradeItemNum != null) {
			weapon101Num = 0 < tradeItemNum.Count ? tradeItemNum [0] : 0;
			weapon201Num = 1 < tradeItemNum.Count ? tradeItemNum [1] : 0;
			weapon301Num = 2 < tradeItemNum.Count ? tradeItemNum [2] : 0;
		} else {
			weapon101Num = 0;
			weapon201Num = 0;
			weapon301Num = 0;
		}
	
		SetTradeItemNum();
	}

	private void SetSaleNum()
	{
		// For example, unit 1200 plus weapon 300 shows "1500".
		sale_number.text = string.Format("{0}", (unitPrice + weaponPrice));
	}

	private void SetTradeItemNum()
	{
		if (item_301_num != null) {
			// Nonzero totals are wrapped in NGUI color markup to highlight them; a zero is shown
			// plain.
			if (0 < unit301Num + weapon301Num) {
				item_301_num.text = string.Format("[ffff00]{0}[-]", unit301Num + weapon301Num);
			} else {
				item_301_num.text = string.Format("{0}", unit301Num + weapon301Num);
			}
		}

		if (item_201_num != null) {
			if (0 < unit201Num + weapon201Num) {
				item_201_num.text = string.Format("[ffff00]{0}[-]", unit201Num + weapon201Num);
			} else {
				item_201_num.text = string.Format("{0}", unit201Num + weapon201Num);
			}
		}

		if (item_101_num != null) {
			if (0 < unit101Num + weapon101Num) {
				item_101_num.text = string.Format("[ffff00]{0}[-]", unit101Num + weapon101Num);
			} else {
				item_101_num.text = string.Format("{0}", unit101Num + weapon101Num);
			}
		}

		// 現在の所持数
		var items = MonsterManager.JoinOfHavingItem().ToList();
		long item301Num = 0;
		long item201Num = 0;
		long item101Num = 0;
		ItemJoin itemJoin;
		// Parses each master index with int.Parse; Find returns the first match or null.
		itemJoin = items.Find(c => int.Parse(c.mst.index) == (int)eItemId.item301);
		if (itemJoin != null) {
			item301Num = itemJoin.trn.num;
		}
		itemJoin = items.Find(c => int.Parse(c.mst.index) == (int)eItemId.item201);
		if (itemJoin != null) {
			item201Num = itemJoin.trn.num;
		}
		itemJoin = items.Find(c => int.Parse(c.mst.index) == (int)eItemId.item101);
		if (itemJoin != null) {
			item101Num = itemJoin.trn.num;
		}

		if (item_301_num_now != null) {
			item_301_num_now.text = string.Format("{0}", item301Num);
		}

		if (item_201_num_now != null) {
			item_201_num_now.text = string.Format("{0}", item201Num);
		}

		if (item_101_num_now != null) {
			item_101_num_now.text = string.Format("{0}", item101Num);
		}
	}

	protected override void awakeControll()
	{
		Transform obj = null;
		// Each public label is replaced only when its child path is found, so one assigned
		// beforehand stays otherwise.
		obj = this.gameObject.transform.FindChild("sale/num_Label");
		if(obj != null){
			this.select_number = obj.GetComponent<UILabel>();
		}
		obj = this.gameObject.transform.FindChild("sale_sum/num_Label");
		if(obj != null){
			this.sale_number = obj.GetComponent<UILabel>();
		}

		item_301_num = this.getWidget<UILabel>("item_301_num");
		item_201_num = this.getWidget<UILabel>("item_201_num");
		item_101_num = this.getWidget<UILabel>("item_101_num");

		item_301_num_now = this.getWidget<UILabel>("item_301_num_now");
		item_201_num_now = this.getWidget<UILabel>("item_201_num_now");
		item_101_num_now = this.getWidget<UILabel>("item_101_num_now");
	}

	/// <summary>
	/// アクティブになった時の開始制御 最初のUpdate前に1度だけ呼ばれる
	/// </summary>
	protected override void startControll()
	{
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	protected override void updateControll()
	{
	}
	
	/// <summary>
	/// 削除時
	/// </summary>
	protected override void destroyControll()
	{
	}
}
