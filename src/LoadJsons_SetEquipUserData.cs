using System.Collections.Generic;

/// <summary>
/// 装備情報設定 (API SetEquipUserData): sets the flags of the owned equipment user_equip_id (locked,
/// autoCombineLock), as the card detail's favourite and auto-combine toggles change them; answers the equipment.
/// </summary>
public class LoadJsons_SetEquipUserData : ILoadJsonUserNlib<JsonData_SetEquipUserData, JsonData_SetEquipUserData>
{
	public int user_equip_id;
	public bool locked;
	public bool autoCombineLock;
	public override string getMyApiName(){ return ApiTarget.Name.SetEquipUserData.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("user_equip_id", user_equip_id);
		param.Add("locked", locked ? 1 : 0);
		param.Add("autoCombineLock", autoCombineLock ? 1 : 0);
		return param;
	}
}
