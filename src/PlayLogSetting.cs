using System;
using System.Collections.Generic;
using System.Reflection;

using LitJson;

public class JsonData_PlayLogSetting : JsonData {}

/// <summary>
/// The play log the server keeps for the player (row "0"): tutorial parts read (TUTORIAL_nn,
/// Define.eTutorialState), the tutorial state and the free combine / limit-break flags.
/// </summary>
[Serializable]
public class PlayLogSetting : ISetting
{
	public int TUTORIAL_01 { get; set; }
	public int TUTORIAL_02 { get; set; }
	public int TUTORIAL_03 { get; set; }
	public int TUTORIAL_04 { get; set; }
	public int TUTORIAL_05 { get; set; }
	public int TUTORIAL_06 { get; set; }
	public int TUTORIAL_07 { get; set; }
	public int TUTORIAL_08 { get; set; }
	public int TUTORIAL_09 { get; set; }
	public int TUTORIAL_10 { get; set; }
	public int TUTORIAL_11 { get; set; }
	public int TUTORIAL_12 { get; set; }
	public int TUTORIAL_13 { get; set; }
	public int TUTORIAL_14 { get; set; }
	public int TUTORIAL_15 { get; set; }
	public int TUTORIAL_16 { get; set; }
	public int TUTORIAL_17 { get; set; }
	public int TUTORIAL_18 { get; set; }
	public int TUTORIAL_19 { get; set; }
	public int TUTORIAL_20 { get; set; }
	public int TUTORIAL_21 { get; set; }
	public int TUTORIAL_22 { get; set; }
	public int TUTORIAL_23 { get; set; }
	public int TUTORIAL_24 { get; set; }
	public int TUTORIAL_25 { get; set; }
	public int TUTORIAL_26 { get; set; }
	public int TUTORIAL_27 { get; set; }
	public int TUTORIAL_STATE { get; set; }
	public int TUTORIAL_RETURN { get; set; }
	public int EXEC_FREE_COMBINE { get; set; }
	public int EXEC_FREE_LIMITBREAK { get; set; }

	/// <summary>Takes every value of a newer play log, so holders of this object see it.</summary>
	public void setUpdateParameter(PlayLogSetting val)
	{
		if(val == null){
			return;
		}
		foreach(PropertyInfo p in typeof(PlayLogSetting).GetProperties()){
			if(p.CanRead && p.CanWrite && p.Name != "index"){
				p.SetValue(this, p.GetValue(val, null), null);
			}
		}
	}
}

/// <summary>
/// プレイログ取得 (API GetPlaylog)
/// </summary>
public class LoadJsons_GetPlaylog : ILoadJsonUserNlib<JsonData_PlayLogSetting, PlayLogSetting>
{
	public Action onFinish;

	public override string getMyApiName(){ return ApiTarget.Name.GetPlaylog.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	public override void OnLoad()
	{
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}
}

/// <summary>
/// プレイログ更新 (API SetPlaylog): sets the keys to the values ('*' separated, in pairs) and
/// answers the updated play log.
/// </summary>
public class LoadJsons_SetPlaylog : ILoadJsonUserNlib<JsonData_PlayLogSetting, PlayLogSetting>
{
	public Action onFinish;
	public string playlog_keys;
	public string playlog_values;

	public override string getMyApiName(){ return ApiTarget.Name.SetPlaylog.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("playlog_keys", playlog_keys);
		param.Add("playlog_values", playlog_values);
		return param;
	}

	public override void OnLoad()
	{
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}
}
