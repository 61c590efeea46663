/*
 * Scene-configured server URLs, bundle version and cache key; Awake registers this component as
 * the static instance that LoaderSetting_Method reads, so those helpers work only after Awake.
 */
using UnityEngine;

public class UrlTarget : MonoBehaviour
{
	public bool isAssetBundleFromServer;
	public bool isAssetBundleURLOfSigned;
	public string AssetBudle;
	public string Api;
	public string ApiEndPoint;
	public string Webview;
	
	//登録するリソースの接頭辞指定
	public string BUNDLE_MAJOR_VERSION;
	//キャッシュ変更用のキー
	public string BUNDLE_CACHE_KEY;

	public string webview_string = "https://webview.example/{0}.html";

	public string VERSIONUP_URL_ANDROID = "market://details?id={0}";
	public string VERSIONUP_URL_IPHONE  = "itms://itunes.com/apps/{0}";

	void Awake()
	{
		// A second UrlTarget waking later would replace this registration.
		LoaderSetting_Method.urltarget_instance = this;
	}
}
