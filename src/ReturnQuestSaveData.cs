/// <summary>
/// What is saved to resume a quest after the app stopped during it: the start id, the team and
/// helper, the stage and mode (with the PvP district, timer, ranking and rival), the settings of
/// the players, enemies and battle table as sent at the start, and the names and honors shown.
/// </summary>
public class ReturnQuestSaveData : ISavedata
{
	public string version { get; set; }
	public string StartID { get; set; }
	public int selectDeck { get; set; }
	public string friend_id { get; set; }
	public int frinedPoint { get; set; }
	public string StageName { get; set; }
	public Define.eGameMode gamemode { get; set; }
	public int district_id { get; set; }
	public string districtIndex { get; set; }
	public string timer_id { get; set; }
	public int ranking_id { get; set; }
	public string rival_gameuser_id { get; set; }
	public string rival_helper_id { get; set; }
	public int PvpBattleCount { get; set; }
	public string PlayerSetting { get; set; }
	public string EnemySetting { get; set; }
	public string battleTableSetting { get; set; }
	public string playerNickName { get; set; }
	public string rivalNickName { get; set; }
	public int[] playerHonorIdList { get; set; }
	public int[] rivalHonorIdList { get; set; }
}
