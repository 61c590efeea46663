using System;
using System.Collections.Generic;
using LitJson;

public class JsonData_ReceivePresent : JsonData {}

/// <summary>
/// プレゼント受取 (API ReceivePresent): takes the present present_id out of the box into the
/// player's cards, items or balance; answers the presents left. A refused present (data_status
/// 170001 not in the box, 170002 the unit box full) shows the present box's dialog of the status.
/// </summary>
public class LoadJsons_ReceivePresent : ILoadJsonUserNlib<JsonData_ReceivePresent, PresentBoxData>
{
	public Action onFinish;
	public string present_id;

	public override string getMyApiName(){ return ApiTarget.Name.ReceivePresent.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("present_id", present_id);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		string id = (status == 170001 || status == 170002) ? "LoadJsons_ReceivePresent." + status : "LoadJsons_ReceivePresent.error";
		DialogController.setActive(Messages.get(transform, id, status), () => { DialogController.setActive(false); });
	}

	public override void OnLoad()
	{
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}
}
