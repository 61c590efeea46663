/*
 * Runs the top bar of the sale list. On awake it registers itself with a MonsterSale on its
 * parent, sets a localized title, hides the third tab, disables both buttons and zeroes the tab
 * badges. Clicks on the decision and reset buttons go to this class's own handlers. Those handlers
 * forward them by Unity SendMessage to the object and method name stored through SetOkBtnMethod
 * and SetResetBtnMethod. Those setters must therefore run before the first click.
 */
using UnityEngine;

/// <summary>
/// 売却モンスター一覧上部メニュー
/// </summary>
public class MonsterSaleListTopMenu : TrnMonsterListTopMenuBase
{
	/// <summary>
	/// 売却呼び出しルート
	/// </summary>
	private MonsterSale saleRoot;
	
	/// <summary>
	/// OKボタンの通知先オブジェクト
	/// </summary>
	private GameObject okBtnObj;
	/// <summary>
	/// OKボタンメソッド名
	/// </summary>
	private string okBtnMethod;
	
	/// <summary>
	/// 取消ボタンの通知先オブジェクト
	/// </summary>
	private GameObject resetBtnObj;
	/// <summary>
	/// 取消ボタンメソッド名
	/// </summary>
	private string resetBtnMethod;
	
	public UIButton DecisionBtn
	{
		get{ return this.btn_decision; }
	}
	
	public UIButton ResetBtn
	{
		get{ return this.btn_reset; }
	}
	
	/// <summary>
	/// UI描画の有無を設定する
	/// </summary>
	/// <param name="flag"></param>
	public void SetView(bool flag)
	{
		NGUITools.SetActive(this.gameObject, flag);
	}
	
	private void OnDecisionBtn()
	{
		// SendMessage calls the named method, private ones included, on every component of the
		// target object.
		this.okBtnObj.SendMessage(this.okBtnMethod);
	}
	
	private void OnResetBtn()
	{
		this.resetBtnObj.SendMessage(this.resetBtnMethod);
	}
	
	/// <summary>
	/// 決定ボタンのオン/オフ
	/// </summary>
	/// <param name="flag"></param>
	public void SetDecisionButtonEnable(bool flag)
	{
		if(this.btn_decision == null){
			return;
		}
		
		this.SetButtonEnagle(this.btn_decision.gameObject, flag);
	}
	
	/// <summary>
	/// 決定ボタンの表示
	/// </summary>
	/// <param name="flag"></param>
	public void SetDecisionButtonVisible(bool flag)
	{
		if(this.btn_decision == null){
			return;
		}
		
		this.btn_decision.gameObject.SetActive(flag);
	}
	
	/// <summary>
	/// 選択クリアボタンのオン/オフ
	/// </summary>
	/// <param name="flag"></param>
	public void SetResetButtonEnable(bool flag)
	{
		if(this.btn_reset == null){
			return;
		}
		
		this.SetButtonEnagle(this.btn_reset.gameObject, flag);
	}
	
	/// <summary>
	/// 選択クリアボタンの表示
	/// </summary>
	/// <param name="flag"></param>
	public void SetResetButtonVisible(bool flag)
	{
		if(this.btn_reset == null){
			return;
		}
		
		this.btn_reset.gameObject.SetActive(flag);
	}
	
	/// <summary>
	/// タブの処理イベントを設定する
	/// </summary>
	/// <param name="target"></param>
	/// <param name="methodName"></param>
	public void SetTubButtonMethod(MonoBehaviour target, string[] methodName)
	{
		// At least two names are required; any past the second are ignored.
		if(methodName.Length < 2){
			return;
		}
		
		AddEventTrigger(this.tub_01.gameObject, target, methodName[0], "onPress");
		AddEventTrigger(this.tub_02.gameObject, target, methodName[1], "onPress");
	}

	public void SetTub1Num(int num)
	{
		// The badge is shown even when the count is 0.
		tub1_num_base.gameObject.SetActive(true);
		tub1_num_Label.text = num.ToString();
	}
	
	public void SetTub2Num(int num)
	{
		tub2_num_base.gameObject.SetActive(true);
		tub2_num_Label.text = num.ToString();
	}
	
	public void ResetTubNum()
	{
		SetTub1Num(0);
		SetTub2Num(0);
	}
	
	/// <summary>
	/// OKボタンの処理を設定する
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="methodName"></param>
	public void SetOkBtnMethod(GameObject obj, string methodName)
	{
		this.okBtnObj = obj;
		this.okBtnMethod = methodName;
	}

	/// <summary>
	/// リセットボタンの処理を設定する
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="methodName"></param>
	public void SetResetBtnMethod(GameObject obj, string methodName)
	{
		this.resetBtnObj = obj;
		this.resetBtnMethod = methodName;
	}

	/// <summary>
	/// 起動時処理
	/// </summary>
	protected override void awakeControll()
	{
		base.awakeControll();
		
		// Registers with the parent's MonsterSale only when the parent has that component.
		this.saleRoot = this.transform.parent.GetComponent<MonsterSale>();
		
		if(this.saleRoot != null){
			this.saleRoot.SetSaleListTopMenu(this);
		}
		
		// The localized text is split on commas and its first part becomes the title.
		string[] ret = Messages.get(LocationEntityBase<Lobby_Monster>.getInstance().transform, "Monster.SaleListTitle", new object[0]).Split(',');
		if(ret != null && ret.Length > 0){
			base.SetTitle(ret[0]);
		}
		
		this.SetDecisionButtonEnable(false);
		this.SetResetButtonEnable(false);
		this.tub_03.gameObject.SetActive(false);
		this.ResetTubNum();
		
		// Wires clicks to the forwarding handlers above rather than directly to the list.
		this.AddEventTrigger(this.DecisionBtn.gameObject, this, "OnDecisionBtn", "onClick");
		this.AddEventTrigger(this.ResetBtn.gameObject, this, "OnResetBtn", "onClick");
	}
}
