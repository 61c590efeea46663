/// <summary>
/// Progress of a broken-off battle as the resume reads it from BreakParamSaveData.BattleProgress:
/// in the battle, or at the continue check (the values of Define.eBattleProgress it was saved with).
/// </summary>
public enum eBattleProgress
{
	Battle = Define.eBattleProgress.INGAME,
	PauseContinueCheck = Define.eBattleProgress.CONTINUE_WAIT,
}
