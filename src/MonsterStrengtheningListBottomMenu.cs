using UnityEngine;

/// <summary>The bottom menu of strengthening's lists; the screen shows or hides it with the lists.</summary>
public class MonsterStrengtheningListBottomMenu : UIControllBase
{
	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}
}
