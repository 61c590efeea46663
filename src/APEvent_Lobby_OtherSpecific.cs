/*
 * Shows a page in a web view and closes the panel on request. The webview_area object passes a
 * page name to UIUtil_WebView at start. The close handler returns without doing anything until
 * LLState_Lobby.isProgressFinishAll reports true.
 */
using UnityEngine;

//----------------------------------------------------------------------------
// 動作
// イベント追加のNGUIの実装のインタフェース
//----------------------------------------------------------------------------
public class APEvent_Lobby_OtherSpecific : AttachPrefabEvent_Base {
	private UIUtil_WebView webView;

    //----------------------------------------------------------------------------
    // Unity標準メソッド
    //----------------------------------------------------------------------------
    void Start(){
		if(name.Equals("webview_area")){
			webView  = gameObject.GetComponent<UIUtil_WebView>();

			string page= "tokushoho_Android";
			// SendMessage calls ViewSelectScreenUseString by name on the web view's GameObject,
			// passing the page string.
			webView.SendMessage("ViewSelectScreenUseString",page);
		}
    }

    void Event_Select_Close(){

        if(!LLState_Lobby.isProgressFinishAll()){
            return;
        }

        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        LocationEntityBase<Lobby_OtherSpecific>.getInstance().state.callNonActive();
    }
}
