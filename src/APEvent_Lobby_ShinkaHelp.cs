/*
 * Limit-break help page: on the webview_area object, Start sends a fixed help command to the
 * attached web view. Going back plays the cancel sound and removes the help state from the
 * background frame when one exists.
 */
using UnityEngine;

public class APEvent_Lobby_ShinkaHelp : APEvent_Lobby_ChildBase
{
	private UIUtil_WebView webView = null;

	private void Awake(){
	}
	private void Start(){
		
		if (name.Equals("webview_area")) {
			Debug.Log ("限界突破のHelpを取得");
			webView = gameObject.GetComponent<UIUtil_WebView>();//自身についているUIUtil_WebViewを入れる
			string command = "help05_set_012";
			webView.SendMessage("ViewSelectScreenUseString", command );
		}
	}

	/// <summary>
	/// 戻る
	/// </summary>
	protected virtual void Event_Select_Back()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

		var additionState = BackGroundFrame.getInstance().getAdditionStateInstance(typeof(LLState_Lobby_ShinkaHelp));
		
		if (additionState != null)
		{
			BackGroundFrame.RemoveLocation(additionState);
		}
		
	}
}
