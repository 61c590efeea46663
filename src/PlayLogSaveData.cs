/// <summary>
/// The quest's play log counters saved on the device during a quest, so a resumed quest
/// (retry after a crash or a lost connection) continues counting from them.
/// </summary>
public class PlayLogSaveData : ISavedata
{
	public string version { get; set; }
	public int GhoulKillCount { get; set; }
	public int InvestigatorKillCount { get; set; }
	public int QuinxKillCount { get; set; }
	public int SkillUseCount { get; set; }
	public int KnockUnitSallyCount { get; set; }
	public int ReflectUnitSallyCount { get; set; }
	public int RangeUnitSallyCount { get; set; }
	public int PierceUnitSallyCount { get; set; }
	public int ShootUnitSallyCount { get; set; }
	public int GhoulUnitSallyCount { get; set; }
	public int InvestigatorSallyCount { get; set; }
	public int QuinxSallyCount { get; set; }
	public int QuinqueSallyCount { get; set; }
	public int TotalMoney { get; set; }
	public int GimmickBreak { get; set; }
	public int WallAttack { get; set; }
	public int QuinqueBreak { get; set; }
	public int GhoulExtend { get; set; }
	public int AssistAction { get; set; }
	public int GhostKillCount { get; set; }
	public int Combine { get; set; }
	public int BackAttackCount { get; set; }
	public int SurvivalBossKillCount { get; set; }
	public int MaxCombo { get; set; }
	public int MaxDamage { get; set; }
	public int DistrictConquest { get; set; }
	public int MaxAwake { get; set; }
}
