/// <summary>
/// Progress of a broken-off battle as the resume reads it from BreakParamSaveData.BattleProgress (the values of
/// Define.eBattleProgress it was saved with): a continue under way (its ID published and saved, CONTINUE_WAIT) is sent
/// again; a continue that failed (LOSE) asks again; a battle in play (INGAME) goes on from its saved turn.
/// </summary>
public enum eBattleProgress
{
	Battle = Define.eBattleProgress.CONTINUE_WAIT,
	PauseContinueCheck = Define.eBattleProgress.LOSE,
}
