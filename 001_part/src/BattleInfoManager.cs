using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the battle information lines (BattleInfoControll): the original line it copies and the
/// parent the copies go under; InfoListAllOut takes every line off the screen.
/// </summary>
public class BattleInfoManager : SystemBase<BattleInfoManager>
{
	public GameObject OriginalInfo;
	public GameObject OriginalParent;
	private List<GameObject> mInfoList = new List<GameObject>();

	/// <summary>Adds a copy of the original line under the parent and returns it.</summary>
	public GameObject AddInfo()
	{
		if (OriginalInfo == null)
		{
			return null;
		}
		GameObject info = (GameObject)Instantiate(OriginalInfo);
		info.transform.parent = OriginalParent != null ? OriginalParent.transform : OriginalInfo.transform.parent;
		info.SetActive(true);
		mInfoList.Add(info);
		return info;
	}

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
