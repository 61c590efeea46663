/*
 * Help page for enhancement and awakening: on the webview_area object, Start points the attached
 * web view at a fixed help command. Start clears the static mIsClose flag, and back sets it again
 * after removing the help state, so IsClose lets callers check whether the help is open.
 */
using UnityEngine;

public class APEvent_Lobby_KyoukaHelp : APEvent_Lobby_ChildBase
{
	private UIUtil_WebView webView = null;

	public static bool mIsClose = true;

	private LLState_Lobby_KyoukaHelp lobbyclass ;

	private void Awake(){
	}
	private void Start(){
		
		if (name.Equals("webview_area")) {
			Debug.Log ("強化/覚醒のHelp画面へ");
			webView = gameObject.GetComponent<UIUtil_WebView>();//自身についているUIUtil_WebViewを入れる
			string command = "help05_set_010";
			webView.SendMessage("ViewSelectScreenUseString", command );
		}

		lobbyclass = BackGroundFrame.getInstance().getAdditionStateInstance<LLState_Lobby_KyoukaHelp>();

		mIsClose = false;
	}

	/// <summary>
	/// 戻る
	/// </summary>
	protected virtual void Event_Select_Back()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

		var additionState = BackGroundFrame.getInstance().getAdditionStateInstance(typeof(LLState_Lobby_KyoukaHelp));

		if (additionState != null)
		{
			BackGroundFrame.RemoveLocation(additionState);
		}

		mIsClose = true;
	}

	public static bool IsClose(){
		return mIsClose;
	}
}
