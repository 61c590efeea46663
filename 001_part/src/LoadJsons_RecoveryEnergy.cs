using System;
using System.Collections.Generic;

/// <summary>
/// スタミナ回復 (API RecoveryEnergy): refills the stamina with stones; onFinish gets the new
/// stamina and stones, and the owner profile is loaded again.
/// </summary>
public class LoadJsons_RecoveryEnergy : ILoadJsonUserNlib<JsonData_RecoveryEnergy, RecoveryEnergy>
{
	public Action<RecoveryEnergy> onFinish;

	public override string getMyApiName(){ return ApiTarget.Name.RecoveryEnergy.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	public override void OnLoad()
	{
		RecoveryEnergy result;
		GetAll().TryGetValue("0", out result);
		if(result != null && ParameterUserProfile.OwnerProfile != null){
			ParameterUserProfile.OwnerProfile.stamina = result.stamina;
		}
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}

/// <summary>
/// PVPスタミナ回復 (API RecoveryPvpEnergy): refills the PvP stamina with stones.
/// </summary>
public class LoadJsons_RecoveryPvpEnergy : ILoadJsonUserNlib<JsonData_RecoveryPvpEnergy, RecoveryPvpEnergy>
{
	public Action<RecoveryPvpEnergy> onFinish;

	public override string getMyApiName(){ return ApiTarget.Name.RecoveryPvpEnergy.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	public override void OnLoad()
	{
		RecoveryPvpEnergy result;
		GetAll().TryGetValue("0", out result);
		if(result != null && ParameterUserProfile.OwnerProfile != null){
			ParameterUserProfile.OwnerProfile.pvpStamina = result.pvpStamina;
		}
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}
