using System;
using System.Collections.Generic;

/// <summary>
/// スタミナ回復 (API RecoveryEnergy): refills the stamina with stones; onFinish gets the new
/// stamina and stones, which the owner profile takes. data_status keeps the answer's status
/// (160007 need_paidpoint: too few stones, nothing changed).
/// </summary>
public class LoadJsons_RecoveryEnergy : ILoadJsonUserNlib<JsonData_RecoveryEnergy, RecoveryEnergy>
{
	public Action<RecoveryEnergy> onFinish;
	public int data_status;

	public override string getMyApiName(){ return ApiTarget.Name.RecoveryEnergy.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	public override void OnDataStatus(int status)
	{
		data_status = status;
		base.OnDataStatus(status);
	}

	public override void OnLoad()
	{
		RecoveryEnergy result;
		GetAll().TryGetValue("0", out result);
		if(result != null && ParameterUserProfile.OwnerProfile != null){
			ParameterUserProfile.OwnerProfile.stamina = result.stamina;
			ParameterUserProfile.OwnerProfile.paidPoint = result.paidPoint;
			ParameterUserProfile.OwnerProfile.totalPaidPoint = result.freePoint + result.paidPoint;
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
