/*
 * A popup that lists sort choices and reports the chosen index back to a receiver. awakeControll
 * finds the widgets and keeps the existing "btn_00" as a template. CreateButton reuses that
 * template for the first text and clones it for each further one, naming each button by its index.
 * OpenDialog stores the receiver and an optional method name, shows the dialog and checks the
 * toggle at the given index. A button press sends that button's index with SendMessage and then
 * closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortDialogControll : UIControllBase {

	UIButton btn_close;

	//選択肢を表示するボタンのGridでくくっておく
	UILabel Label_title;
	UIPanel uiPanel;
	UIGrid  uiGrid;
	
	GameObject btn_origin;
	Animator	animator;

	List<string> sortButtonNames;
	List<GameObject> sortButtons;

	
	GameObject receiverObject;	//←処理をしてくれた呼び出し元を保存しておく
	/// <summary>
	/// This default is replaced only when OpenDialog receives a non-empty method name.
	/// </summary>
	string receiverMethodName = "ListSort";

	public bool IsActive {
		get {
			return gameObject.activeSelf;
		}
	}

	// この側でアクティブの状態をトグルするコードを書けるようにしておく
	void SetToggle(int activeToggle) {
		// The index must match a button made by CreateButton; any other index logs a warning and
		// checks nothing.
		if(0 <= activeToggle && activeToggle< sortButtons.Count)
		{
			foreach( UIToggle toggle in sortButtons[activeToggle].GetComponentsInChildren<UIToggle>())
			{
				toggle.value = true;
			}
		}
		else
		{
			Debug.LogWarning("SetToggle activeToggle=" + activeToggle);
		}
	}

	void OnSortButton(){

		if(UILongPressEvent.current)
		{
			// The index comes from matching the pressed object's name, so "btn_02" gives 2, and a
			// name that is not listed gives -1, which is still sent.
			int nindex = sortButtonNames.IndexOf( UILongPressEvent.current.name);


			//何番目を選択しましたっていうのをメインの処理に送る
			if(receiverObject != null)
			{
				receiverObject.SendMessage( receiverMethodName, nindex);
			}
		}

		CloseDialog();
	}

	protected void CreateButton(string[] buttonTexts)
	{
		if(buttonTexts == null) return;

		if(uiGrid == null) return;

		int i=0;

		foreach( string btntext in buttonTexts)
		{
			GameObject btnNow;
			
			if(i == 0) 
			{
				//最初のボタンだけはもともとあるのでそれを使う
				btnNow = btn_origin;
				LPDNGUI.AddEventTrigger(btnNow,this,"OnSortButton");
			}
			else  
			{
				btnNow = GameObject.Instantiate(btn_origin) as GameObject;
			}

			SetParent(btnNow, uiGrid.gameObject);
		
			// The index is padded to two digits, so i=3 gives "btn_03"; the list position
			// therefore equals the index sent.
			string n_btname =  string.Format("btn_{0:00}",i);
			btnNow.name = n_btname;

			foreach( UILabel label in btnNow.GetComponentsInChildren<UILabel>(true))
			{
				label.text = buttonTexts[i];
			}

			sortButtonNames.Add(n_btname);

			sortButtons.Add(btnNow);
			i++;
		};

		// Asks the grid to lay the new buttons out again.
		uiGrid.repositionNow = true;
	}

	protected override void awakeControll ()
	{
		animator = this.GetComponent<Animator>();
		if(animator != null) animator.enabled = false;

		//並び替え文字列と一致して判定するため
		sortButtonNames = new List<string>();
		sortButtons = new List<GameObject>();

		uiPanel = GetComponent<UIPanel >();
		Label_title = getWidget<UILabel>("title");
		btn_close = getWidgetContainer<UIButton>("btn_close");
		if(btn_close !=null)
		{
			AddEventTrigger( btn_close.gameObject, this, "OnCloseButton");
		}

		uiGrid = getWidgetContainer<UIGrid>("grid");

		//トグルのグループ番号をボタン全てでそろえておく
		Transform child;
		child = findTransform( "btn_00");

		if(child != null)
		{
			btn_origin = child.gameObject; 
			foreach( UIToggle toggle in btn_origin.GetComponentsInChildren<UIToggle>(true))
			{
				// Putting every toggle in group 1 makes them exclusive, and clones made from this
				// template later carry the same group.
				toggle.group = 1;
			}
		}
	}
	// Use this for initialization
	protected override void startControll () {
	
	}

	protected override void updateControll () {

	}

	public void OpenDialog(GameObject receiver,int activeToggle, string methodName = null)
	{
		receiverObject = receiver;

		if(!string.IsNullOrEmpty(methodName)) receiverMethodName = methodName;
		NGUITools.SetActive(gameObject, true);

		SetToggle(activeToggle);
	}

	public void OnCloseButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		CloseDialog();
	}

    public void CloseDialog()
    {
        NGUITools.SetActive(gameObject, false);
    }

	public void SetTitle( string title)
	{
		if(Label_title != null)
		{
			Label_title.text = title;
		}
	}

}
