using System.Collections.Generic;

/// <summary>
/// カード情報設定 (API SetInventoryUserData): sets the flags of the owned monster user_inventory_id (locked,
/// autoCombineLock), as the card detail's favourite and auto-combine toggles change them; answers the card.
/// </summary>
public class LoadJsons_SetInventoryUserData : ILoadJsonUserNlib<JsonData_SetInventoryUserData, JsonData_SetInventoryUserData>
{
	public int user_inventory_id;
	public bool locked;
	public bool autoCombineLock;
	public override string getMyApiName(){ return ApiTarget.Name.SetInventoryUserData.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("user_inventory_id", user_inventory_id);
		param.Add("locked", locked ? 1 : 0);
		param.Add("autoCombineLock", autoCombineLock ? 1 : 0);
		return param;
	}
}
