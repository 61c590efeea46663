using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the battle information lines (BattleInfoControll): the original line and the parent the
/// lines go under; InfoListAllOut takes every line off the screen.
/// </summary>
public class BattleInfoManager : SystemBase<BattleInfoManager>
{
	public GameObject OriginalInfo;
	public GameObject OriginalParent;
	private List<GameObject> mInfoList = new List<GameObject>();

	public void InfoListAllOut()
	{
		foreach (GameObject info in mInfoList)
		{
			if (info != null)
			{
				Destroy(info);
			}
		}
		mInfoList.Clear();
	}
}
