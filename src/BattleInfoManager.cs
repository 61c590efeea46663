using UnityEngine;

/// <summary>
/// Keeps the battle information line (BattleInfoControll): the original line and the parent lines would go
/// under. No code copies the original, so InfoListAllOut, at a turn's end, has no line to take off the screen.
/// </summary>
public class BattleInfoManager : SystemBase<BattleInfoManager>
{
	public GameObject OriginalInfo;
	public GameObject OriginalParent;

	public void InfoListAllOut()
	{
	}
}
