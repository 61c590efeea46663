using System.Collections.Generic;

/// <summary>
/// シリアルコード入力 (API SerialCode): sends the campaign (cp_id) and the typed code. data_status
/// is the server's answer: 0 when the code was taken, else its status (250001-250005 or another).
/// </summary>
public class LoadJsons_SerialCode : ILoadJsonUserNlib<JsonData_SerialCode, SerialCode>
{
	public int cp_id;
	public string code;
	public int data_status;

	public override string getMyApiName(){ return ApiTarget.Name.SerialCode.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("cp_id", cp_id);
		param.Add("code", code);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		data_status = status;
		base.OnDataStatus(status);
	}
}
