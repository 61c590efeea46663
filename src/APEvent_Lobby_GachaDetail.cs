/*
 * Gacha detail page: Start loads the detail state's URL into a web view. Closing plays the cancel
 * sound and deactivates the detail state, but only once all lobby progress has finished.
 */
using UnityEngine;

public class APEvent_Lobby_GachaDetail : AttachPrefabEvent_Base
{
	private LLState_Lobby_GachaDetail lobbyclass ;
	private UIUtil_WebView webView = null;
	
	/// <summary>
	/// 終了
	/// </summary>
	private void Event_Select_Close()
	{
		if (!LLState_Lobby.isProgressFinishAll()) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		LocationEntityBase<Lobby_GachaDetail>.getInstance().state.callNonActive();
	}

    // Use this for initialization
    void Start()
    {
		// Only the object named webview_area does this setup, and if the detail state is missing
		// it just logs a message.
		if (name.Equals("webview_area")) {
			webView = gameObject.GetComponent<UIUtil_WebView>();//自身についているUIUtil_WebViewを入れる
			lobbyclass = BackGroundFrame.getInstance().getAdditionStateInstance<LLState_Lobby_GachaDetail>();
			if (lobbyclass == null) {
				Debug.Log("lobbyclass = null");	
			} else {
				string url = lobbyclass.URL;
				webView.SendMessage("ViewSelectScreenUseString", url);
			}
		}
    }
	
}
