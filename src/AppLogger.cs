/*
 * Records app events as entries appended to a log file under persistentDataPath, and uploads those
 * files to the server. The static Write checks that the event type is enabled and that a live
 * AppLogger exists, then appends a 'TYPE,value,timestamp;' entry through LogSerializerText.
 * SendLog starts the Send coroutine. Send switches writing to a fresh file name and attaches one
 * LoadJsons_ClientLogNotification per existing file. Each of those posts its file's text and
 * deletes the file only once the request succeeds, so a failed upload leaves the file for the next
 * send.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;

using LitJson;

public class AppLogger : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so the most recently awoken AppLogger receives every static Write and Flush;
    /// while it is null, Write and Flush do nothing.
    /// </summary>
    static AppLogger instance;
    /// <summary>
    /// Tick count taken when the component is constructed; getFilePath compares it with newfilename
    /// to tell whether a send has happened since startup.
    /// </summary>
    public  string filename    = DateTime.Now.Ticks.ToString();
    /// <summary>
    /// Name of the file that new entries go to; Awake copies filename into it and Send replaces it
    /// with the current tick count.
    /// </summary>
    public  string newfilename;

    LogSerializerText serializer = new LogSerializerText();

    /// <summary>
    /// 静的なインスタンスを返す
    /// </summary>
    /// <returns></returns>
    public static AppLogger GetInstance()
    {
        if (instance == null)
        {
            // Only logs; null is still returned to the caller.
            Debug.LogError("[AppLogger] ! NULL Instance of AppLogger");
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        newfilename = filename;
    }
    void Update() { }

    /// <summary>
    /// アプリケーション終了時処理
    /// </summary>
    void OnApplicationQuit()
    {
        Debug.Log("[AppLogger] AppLogger.OnApplicationQuit");

        //アプリケーション終了通知
        Write(LoaderSetting.LoggerType.QUIT);
    }

    [ContextMenu("DebugWrite")]
    void DebugWrite()
    {
        Debug.Log("[AppLogger] AppLogger.DebugWrite");
        Write(LoaderSetting.LoggerType.LOG, "DebugWrite");
    }

    [ContextMenu("SendLogAll")]
    public void SendLog()
    {
        Debug.Log("[AppLogger] AppLogger.SendLog");
        StartCoroutine(this.Send());
    }

    /// <summary>
    /// ディレクトリパス
    /// </summary>
    /// <returns></returns>
    string getDirectory()
    {
        // One folder per LOG_DATA_VERSION, created on first use, so logs kept under another log
        // version are neither appended to nor sent.
        var list_path      = System.String.Format("{0}/Log_v{1}", Application.persistentDataPath, LoaderSetting.instance.LOG_DATA_VERSION);
        if (!Directory.Exists(list_path)) { Directory.CreateDirectory(list_path); }
        return list_path;
    }

    /// <summary>
    /// 一覧からファイルパスを取得
    /// 指定がない場合、今回のファイルパスを返す
    /// </summary>
    /// <param name="write">Write.</param>
    string getFilePath(bool write = true)
    {
        var list            = Directory.GetFiles(getDirectory());
        if (!write && list != null && list.Length > 0) {
            return list[0];
        }
        else if (write && filename == newfilename && list != null && list.Length > 0) {
            return list[list.Length - 1];
        }
        return System.String.Format("{0}/{1}.log", getDirectory(), newfilename);
    }

    /// <summary>
    /// 一覧からファイルパスを取得
    /// </summary>
    /// <returns>The file path list.</returns>
    string[] getFilePathList()
    {
        return Directory.GetFiles(getDirectory());
    }
   
    /// <summary>
    /// ボタンにクリックログ設定
    /// </summary>
    /// <param name="evt_trg">Evt trg.</param>
    /// <param name="val">Value.</param>
    public static void SetLogEventTrigger(UIEventTrigger evt_trg, object val)
    {
		// Each click or double-click appends an ONCLICK or ONDOUBLECLICK entry carrying val,
		// provided that type is enabled at the moment of the click.
		evt_trg.onClick.       Add(new EventDelegate(() => Write(LoaderSetting.LoggerType.ONCLICK, val)));
        evt_trg.onDoubleClick. Add(new EventDelegate(() => Write(LoaderSetting.LoggerType.ONDOUBLECLICK, val)));
    }

    #region write logger
    /// <summary>
    /// ファイル記録
    /// </summary>
    /// <param name="type">Type.</param>
    public static void Write(LoaderSetting.LoggerType type, object val = null)
    {
        // LogAvtivity membership and a live instance are both checked on every call, so disabled
        // types and calls made before Awake are dropped silently.
        if (LoaderSetting.LogAvtivity.Contains(type) && instance != null) {
            instance.WriteLog(type, val);
        }
    }

    // csvで書き込むの記述
    private void WriteLog(LoaderSetting.LoggerType type, object val = null)
    {
        // A null val formats as an empty field, e.g. Write(QUIT) appends 'QUIT,,' then the stamp
        // and ';'. Entries have no line break; ';' separates them.
        serializer.createSaveData(getFilePath(), System.String.Format("{0},{1},{2};", 
                                                                      type.ToString(), 
                                                                      val != null ? val.ToString() : null, 
                                                                      TimeStamp));
    }

    private string TimeStamp
    {
        get {
            // With a profile the stamp is the profile's NowDateTime as yyyyMMddHHmmss; otherwise
            // the device clock is used with a leading '*', so the two sources can be told apart in
            // the log.
            if (ParameterUserProfile.OwnerProfile != null)
                return ParameterUserProfile.OwnerProfile.NowDateTime.ToString("yyyyMMddHHmmss");

            return System.DateTime.Now.ToString("*yyyyMMddHHmmss");
        }
    }


    public byte[] ReadByte(string path) {
        return  serializer.readBytes(path);
    }

    public string ReadString(string path) {
        return  serializer.readSaveData(path);
    }

    /// <summary>
    /// Deletes the file at path after a successful upload; nothing happens when there is no
    /// instance or no such file.
    /// </summary>
    public static void Flush(string path)
    {
        if (instance != null)
            instance.serializer.deleteSaveData(path);
    }


    #endregion


    #region enter as secure location
    IEnumerator Send()
    {
        // The file list is taken before newfilename changes, so the file that receives entries
        // from now on is not part of this batch.
        var list = getFilePathList();
        // From here on filename no longer matches newfilename, so getFilePath opens a new file
        // named after these ticks.
        newfilename = System.DateTime.Now.Ticks.ToString();
        int  count = 0;

        // 送信通知Nlibが生成されていたら削除
        var nlibs = gameObject.GetComponentInChildren<LoadJsons_ClientLogNotification>();
        // Destroys the GameObject holding a previous send's loaders, which all sit on one child
        // object.
        if (nlibs != null) GameObject.Destroy(nlibs.gameObject);

        // A single GameObject carries every loader of this batch, so destroying it at the next
        // send removes them all.
        var child = new GameObject("child");

        // ファイルパスをログ送信依頼のインスタンスに渡しロード
        foreach(var path in list) 
        {
            // Checked per file: without login the coroutine stops, loaders already attached stay,
            // and the remaining files stay on disk for a later send.
            if (!Account.isLogin) { 
                Debug.LogWarning("misstake! ...need LogIn");
                yield break; 
            }

            child.transform.parent = transform;
            var rqnl = child.AddComponent<LoadJsons_ClientLogNotification>();
            rqnl.filepath = path;
            // Progress label such as '2/5' for the second of five files, shown in the success log.
            rqnl.debug_message = string.Format("{0}/{1}", ++count, list.Length);
        }
    }
    #endregion
}




//============================
//============================


public class LoadJsons_ClientLogNotification : ILoadJsonUserNlib<JsonData_ClientLogNotification, ClientLogNotification>
{
    public string debug_message;
    public string filepath;

    public override string getMyApiName() { return ApiTarget.Name.ClientLogNotification.ToString(); }

    protected override Dictionary<string, object> getNlibPostParameter() 
    {
        var postParameter = new Dictionary<string, object>();
        // Posts the file's entire contents as log_data, read through the live AppLogger.
        postParameter.Add("log_data", AppLogger.GetInstance().ReadString(filepath));
        return postParameter;
    }

    public override void Load() 
    {
        // Registers the response type in HiddenLoadingList; the Contains check keeps repeated
        // loads from adding it twice.
        if (!ILoadStreamingAssets.HiddenLoadingList.Contains(typeof(JsonData_ClientLogNotification)))
            ILoadStreamingAssets.HiddenLoadingList.Add(typeof(JsonData_ClientLogNotification));

        base.Load(); 
    }
    protected override bool isLoadingDialogView() { return false; }


    public override void OnLoad()
    {
        // The file is deleted only when the request finished without error, so a failed upload is
        // retried at the next SendLog.
        if (error == null) {
            Debug.Log("[AppLogger] ...AppLogger.Send {0}: OK", debug_message);
            AppLogger.Flush(filepath);
        }
        base.OnLoad();
    }


    public override void OnError(object message) { Debug.LogWarning("[AppLogger] ...AppLogger.error\n path: {0}\n www.error: {1}", filepath, message); }
    public override bool isLoaded() { return _isLoaded; }
}

//============================
//============================

public class JsonData_ClientLogNotification : JsonData { }
public class ClientLogNotification : ISetting {}
