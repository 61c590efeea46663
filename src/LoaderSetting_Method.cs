using UnityEngine;
using System.Collections.Generic;

public class LoaderSetting_Method : MonoBehaviour {

	public static UrlTarget urltarget_instance { get; set; }
	public static readonly string JSON_NULL_PARAM = ":Missing";

	public static bool IS_RELEASE_BUNDLE {
		get {
			return urltarget_instance.isAssetBundleFromServer;
		}
	}

	public static bool IS_DOWNLOADURL_SIGNED {
		get {
			return urltarget_instance.isAssetBundleURLOfSigned;
		}
	}

	public static string getPlatformName(){
		string platform_name = string.Empty;
		
#if UNITY_IPHONE
		//プラットフォームがUnityiPhoneのときのみ
		platform_name = "iPhone";
#else
		//プラットフォームがUnityAndroidのときのみ
		platform_name = "Android";
#endif
		return platform_name;
	}

	public static void addTimestamp(ref string filePath){
		if(IS_RELEASE_BUNDLE){
			//キャッシュ回避処理
			filePath = string.Format("{0}?uniq={1}", filePath, System.DateTime.Now.Ticks.ToString() + "." + Random.Range(0, 999999999));
		}
	}

	public static void addAssetstamp(ref string filePath){
		if(IS_RELEASE_BUNDLE){
			//キャッシュ回避処理
			filePath = string.Format("{0}?uniq={1}", filePath, urltarget_instance.BUNDLE_CACHE_KEY);
		}
	}

	//特定のデータ一覧ファイルあり
	public static string getUrl_OfBundleList(string filename){
		//assetBubdleパスにファイル名を追加
		string filePath = string.Format("{0}/{1}",
		                                urltarget_instance.AssetBudle,
		                                filename);
		
		//release bundleならキャッシュ回避付与
		if(urltarget_instance.isAssetBundleFromServer){
			addTimestamp(ref filePath);
		}
		
		return filePath;
	}

	public static string getUrl_OfBundleList_OfLocal(string filename){
		//assetbundleパスにファイル名を追加
		string filePath = getUrl_OfFile(filename);
		
		return filePath;
	}

	public static string getUrl_OfWWWAndSignedBaseUrl(string filename){
		return filename;
	}

	//特定のassetbundleファイルあり
	public static string getUrl_OfAssetBundleFromWWW(string filename){
		//assetbundleパスにファイル名を追加
		string filePath = string.Format("{0}/{1}", 
		                                urltarget_instance.AssetBudle,filename);
		
		addAssetstamp(ref filePath);

		return filePath;
	}

	public static string getUrl_OfAssetBundle(string filename){
		return getUrl_OfFile(filename);
	}

	public static string getUrl_OfFile(string path){
		string filepath = string.Empty;
		
		//ファイルアクセスロジックを変えないようにする為(WWWクラスで読み込む)
		filepath = string.Format("{0}/{1}",
		                         Application.streamingAssetsPath, path);
		
		return filepath;
	}

	public static string getUrl_OfApi(string path){
		string filepath = string.Format("{0}/{1}", 
		                                urltarget_instance.Api,path);
		
		return filepath;
	}

	public static string getApiPath(LoaderSetting.pathType type){
		return getApiPath(null, type);
	}

	public static string getApiPath(string name, LoaderSetting.pathType type, Dictionary<string, object> getparams = null){

		List<object> format_arg = new List<object>();

		//リソースパス
		string path = isLocalAccessContents(type, name) 
			? LoaderSetting.filepath_local[type]
				: LoaderSetting.filepath[type];

		format_arg.Add (path);

		//API末尾に追加する値（マスタ整合性等に使われる）
		if(type == LoaderSetting.pathType.www){
			if(getparams != null && getparams.Count > 0){
				string api_param = string.Empty;
				foreach(var item in getparams)
				{
					if(api_param == string.Empty){
					//? format
						api_param = string.Format("?{0}={1}", item.Key, item.Value);
					}else{
					//& format
						api_param = string.Format("{0}&{1}={2}", api_param, item.Key, item.Value);
					}
				}
				format_arg.Add(api_param);
			}
			else{
				format_arg.Add(string.Empty);
			}
		}
		else if(type == LoaderSetting.pathType.AssetBundleFromWWW){
			format_arg.Add(name);
			format_arg.Add(urltarget_instance.BUNDLE_MAJOR_VERSION);
			format_arg.Add(getPlatformName());
		}else{
			format_arg.Add(name);
		}
		
		//リソース種類
		string format = isDLFromServerAssetBundle(name) 
			? LoaderSetting.apiname[type]
				: LoaderSetting.apiname_local[type];

		string filepath = string.Format(format, format_arg.ToArray());

		return filepath;
	}

	public static string GetWWWText(WWW www){
		return GetWWWText(www.text);
	}

	public static string GetWWWText(string r){
		if(r==null){return null;}
		r = r.Trim();
		if(string.IsNullOrEmpty(r)){return null;}
		if(!r.StartsWith("[") && !r.StartsWith("{")){return null;}
		//nullの設定値を
		r = ReplaceJsonNull(r, string.Format(":\"{0}\"", JSON_NULL_PARAM));
		
		//2次元配列を１次元配列にする({"1":"1"})と整合性危うしbad！
		r = r.Replace("{\"1\":\"1\"}", "\"1,1\""); //""1,1""となって
		//ダブルクオテーションが消える！
		
		//array回避の場合は足してください。
		//arrayの場合はJsonNestを行わない、既存の形式{}文でも、配列解析してくれるが、配列の[123,"test"]となると単行の配列を解析できない。
		//２次元JSON解析処理は単行配列用をイテレーションする構成、よってJSONの負荷軽減も考え、要素を配列は配列で修正（任せる）
		if(!r.StartsWith("[")){
			r = JsonNest(r);
		}
		return r;
	}

	private static string ReplaceJsonNull(string r, string value)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder(r.Length);
		bool inString = false;
		for(int i = 0; i < r.Length; i++){
			char c = r[i];
			if(inString){
				if(c == '\\' && i + 1 < r.Length){ sb.Append(c); sb.Append(r[++i]); continue; }
				if(c == '"'){ inString = false; }
			}else if(c == '"'){
				inString = true;
			}else if(c == ':' && string.CompareOrdinal(r, i, ":null", 0, 5) == 0){
				sb.Append(value); i += 4; continue;
			}
			sb.Append(c);
		}
		return sb.ToString();
	}

	public static string JsonToCheckAndNest(string str)
	{
		return str.StartsWith("[") ? str : JsonNest(str);
	}

	public static string JsonNest(string str)
	{
		return string.Format("[{0}]", str);
	}

	//特定テーブルのみAssetBundle読み込み時ののみ取るローカルファイル参照から切り替えるか
	public static bool isDLFromServerAssetBundle(string name){

		return IS_RELEASE_BUNDLE && !LoaderSetting.loadfromlocal_bundlename.Contains(name);
	}

	public static bool isLocalAccessContents(LoaderSetting.pathType type, string name){

		return !(
			IS_RELEASE_BUNDLE 
				&& !LoaderSetting.local_pathtype.Contains(type)
		);
	}

	public static bool isWwwAccessContents(LoaderSetting.pathType type, string name){

		return LoaderSetting.www_pathtype.Contains(type);
	}

	public static string getHash(string i)
	{
		//セット名をhash化してパス作成
		return LoaderSetting.instance.USE_HASH_OF_FILEPATH 
			? i.GetHashCode().ToString() : i;
	}

	public static bool isLoadStreamingDebugType(WWWFactory wwwfactory)
	{
		switch(LoaderSetting.instance.Debug_LoadStreaming_Filter)
		{
		//ファイルはLoadStreamingの除外（処理は通る）
		case LoaderSetting.LoadStreaming_Exclusion_Type.FilterFile:
			switch(wwwfactory.streamtype){
			case LoaderSetting.pathType.AssetBundleFromLocal:
			case LoaderSetting.pathType.AssetBundleFromWWW:
			case LoaderSetting.pathType.www:
				return true;
			default:
				return false;
			}
			//サーバーはLoadStreamingの除外（処理は通る）
		case LoaderSetting.LoadStreaming_Exclusion_Type.FilterServer:
			switch(wwwfactory.streamtype){
			case LoaderSetting.pathType.AssetBundleFromWWW:
			case LoaderSetting.pathType.AssetBundleFromLocal:
			case LoaderSetting.pathType.www:
				return false;
			default:
				break;
			}
			break;
		}
		return true;
	}

}
