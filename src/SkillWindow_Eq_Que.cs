/*
 * Shows one equipment skill in a popup window. The caller stores the data with setSkillParam and
 * then calls setActive, which shows the window, looks up its labels and fills them. The main title
 * shows an active skill and its turn count. The sub title shows a passive skill only when the
 * limit-break count is above zero. The OK button, the Escape key and SkillWindowClose all hide the
 * window or run the submit callback, which sets the static close flag that IsClose reports. The UI
 * references and that flag are static, so they are shared by every instance and point at the last
 * one set up.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillWindow_Eq_Que : DialogController {
	/// <summary>
	/// Root of the popup found in Awake; every later label and button lookup searches below this
	/// transform.
	/// </summary>
	private static Transform mSkillWindow;
	public enum eSkillType {	
		ACTIVE,	//アクティブスキル
		PASSIVE	//パッシブスキル
	}
	private const string Main_Eq = "メインクインケ";
	private const string Sub_Eq = "サブクインケ";
	/// <summary>
	/// NameEq, Title_Eq and SkillId are stored by setSkillParam and only read when setActive runs.
	/// </summary>
	private string NameEq = string.Empty;
	private string Title_Eq = string.Empty;
	private string SkillId = string.Empty;
	private static Transform mOkBtn;
	
	private static eSkillType skilltype;

	//UI
	private static UILabel mTitle;
	private static UILabel mName_Eq;
	private static UILabel mSkillName;
	private static UILabel mSkillDetail;
	private static UILabel mSkillLv;
	private static UILabel mTurn;
	private static UILabel mTurnNum;
	private static GameObject mBlack;
	
	
	/// <summary>
	/// Set in Awake, so it holds the most recently awakened instance; the static methods act
	/// through it.
	/// </summary>
	public static SkillWindow_Eq_Que mInstance;
		
	/// <summary>
	/// Starts true, turns false at the end of a completed setActive, and turns true again on Escape
	/// or when the submit callback runs.
	/// </summary>
	private static  bool mIsClose = true;

	/// <summary>
	/// For a sub title, a value above zero selects the passive skill display; for a main title it
	/// is passed to the active skill lookup.
	/// </summary>
	private int LimitBreakCount = 0;
	private int SkillLv = 0;

	private void Awake()
	{
		mInstance = this;
		
		{//変数設定
			Transform node = gameObject.transform.Find("pop_window");
			if(node != null) {
				mSkillWindow = node;
			}
			
			
			node = mSkillWindow.Find("deadly_skills/black");
			if(node != null) {
				mBlack = node.gameObject;
			}
			
			
			mOkBtn = mSkillWindow.Find("ok_btn");
			if(mOkBtn != null) {
				// The click is routed by method name, so renaming OnOkButton breaks the link.
				LPDNGUI.AddEventTrigger(mOkBtn.gameObject,this,"OnOkButton");
			}
		}
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		//デバッグ用
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape does nothing while a load is in progress, so the window cannot be closed
			// during loading.
			if(LoadBase.isLoading())
			{
				return;
			} else
			{
				mIsClose = true;
				SetView(false);
				SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			}
		}
	}

	public void setActive()
	{
		if(mInstance == null)
		{
			return;
		}
		SetView(true);
		
		// スキル名標示
		System.Func<UILabel, bool> Assert = (label)=>
		{
			if (label == null)
			{
				Debug.LogError("CardDetailSkillDialog : {0} is NotFound -------------------", label);
				return false;
			}
			return true;
		};
		
		// The labels are looked up again on every call, and the method stops at the first one that
		// has no UILabel.
		mTitle = mSkillWindow.Find("title_base/title").GetComponent<UILabel>();
		if(!Assert(mTitle)) { return; }
		mSkillName = mSkillWindow.Find("deadly_skills/skill_name").GetComponent<UILabel>();
		if(!Assert(mSkillName)) { return; }
		mSkillDetail = mSkillWindow.Find("deadly_skills/skill_breakdown").GetComponent<UILabel>();
		if(!Assert(mSkillDetail)) { return; }
		mName_Eq = mSkillWindow.Find("quk_name_base/quk_name").GetComponent<UILabel>();
		if(!Assert(mName_Eq)) { return; }
		mSkillLv = mSkillWindow.Find("deadly_skills/lv_num").GetComponent<UILabel>();
		if(!Assert(mSkillLv)) { return; }
		mTurn = mSkillWindow.Find("deadly_skills/turn").GetComponent<UILabel>();
		if(!Assert(mTurn)) { return; }
		mTurnNum = mSkillWindow.Find("deadly_skills/turn_num").GetComponent<UILabel>();
		if(!Assert(mTurnNum)) { return; }

		// Rebuilds the submit callback each time the window opens, so SkillWindowClose has
		// something to run.
		CreateActionClose();
		
		mTitle.text = Title_Eq;
		mName_Eq.text = NameEq;
		// This is a first value only; the main branch replaces it with the level returned by the
		// lookup, and the sub branch sets it to 1 when a skill exists.
		mSkillLv.text = SkillLv.ToString();
		
		Debug.Log (SkillId);

		//インケ情報取得
		if(Title_Eq == Main_Eq)	//メインインケ表示
		{
			MemberSkillSetting setting = null;
			int realLv = 0;
			Debug.Log(setting==null);
			// The lookup takes the skill id, limit-break count and stored level, and returns the
			// skill settings and the level to display through out parameters.
			UtilityGame.getActiveSkill(SkillId, LimitBreakCount, SkillLv, out setting, out realLv);
			Debug.Log ("メインクインケ:" + setting.name);
			
			//restore view
			mTurn.gameObject.SetActive (true);
			mTurnNum.gameObject.SetActive (true);
			
			mSkillName.text = setting.name;
			mSkillDetail.text = setting.explain_text;
			mTurnNum.text = setting.turn;
			mSkillLv.text = realLv.ToString ();
		} else	//サブインケ表示
		{
			Debug.Log (Sub_Eq);
			
			//テキスト非表示
			mTurn.gameObject.SetActive (false);
			mTurnNum.gameObject.SetActive (false);
			
			//ブラック改造限界値
			if(LimitBreakCount > 0)
			{
				mSkillLv.text = 1.ToString();
				PassiveSkillSetting setting = LoadJsons_PassiveSkillSetting.Get(SkillId);
				mSkillDetail.text = setting.explain_text;
				mSkillName.text = setting.name;
				
				if(mBlack != null)
				{
					NGUITools.SetActive(mBlack, false);
				}
			} else
			{
				mSkillDetail.text = MstDefinesGetter.GetCommon().param_name["skill_none"];
				mSkillName.text = MstDefinesGetter.GetCommon().param_name["skill_none"];
				
				if(mBlack != null)
				{
					NGUITools.SetActive(mBlack, true);
				}
			}
		}
		
		Debug.Log (mSkillName.text + ":" + mSkillDetail.text);
		mIsClose = false;
	}

	/// <summary>
	/// Passing true shows the dialog and hides the lobby profile, footer buttons and home button;
	/// passing false does the reverse.
	/// </summary>
	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		ParameterUserProfile.SetVisibilty (!flag);
		LobbyFooterButtonController.SetVisibilty (!flag);
		LobbyFooterPartsController.SetBtnVisibiltyHome (!flag);
	}
	
	/// <summary>
	/// Only stores values; nothing on screen changes until setActive is called.
	/// </summary>
	public void setSkillParam(eSkillType Type, string EqName, int skillLv, string skillId, int limitBreakCount) {
	
		if(Type == eSkillType.ACTIVE)
		{
			Title_Eq = Main_Eq;
		}
		else
		{
			Title_Eq = Sub_Eq;
		}
		LimitBreakCount = limitBreakCount;
		NameEq = EqName;
		SkillLv = skillLv;
		SkillId = skillId;
		}

	
	//押されるとメニューを閉じる処理
	private void CreateActionClose(){
		// The callback only sets the close flag. The button text is read from the OK button's
		// Label child, so mOkBtn must have been found, and only the action is copied into
		// callbacks.
		System.Action callback = () => {
			mIsClose = true;
		};
		
		Dictionary<DialogController.selector, DialogController.Customize> dic;
		dic = new Dictionary<DialogController.selector, DialogController.Customize>();
		dic.Add(DialogController.selector.submit, new DialogController.Customize() {
			action = callback,
			text = mOkBtn.Find("Label").GetComponent<UILabel>().text,
		});
		
		callbacks[DialogController.selector.submit] = dic[DialogController.selector.submit].action;
	}
	
	public static void SkillWindowClose(){
		// Uses Unity's object truth test, so an instance that has been destroyed also counts as
		// missing.
		if(!mInstance)
			return;
		
		// Runs the stored submit callback but does not hide the window; OnOkButton hides it first.
		var cb = mInstance.callbacks[DialogController.selector.submit];
		if(cb != null)
			cb();
	}
	
	/// <summary>
	/// Plays the accept sound, hides the window, and then runs the callback that marks it closed.
	/// </summary>
	private void OnOkButton(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		
		SetView(false);
		SkillWindowClose();
		Debug.Log (mSkillName.text + ":" + mSkillDetail.text);
	}

	public static bool IsClose()
	{
		return mIsClose;
	}
}
