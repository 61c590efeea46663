/*
 * Holds the shared data of a skill: an owning character attached through setParent, three buff
 * slots, and three condition entries. Name and explanation are read-only to callers, while the
 * prefix has a separate getter and a write-only setter.
 */
using UnityEngine;

[System.Serializable]
public class BaseSkill
{
	protected AppCharacter mParent;
	protected Buff mPrimaryBuff;
	protected Buff mSecondaryBuff;
	protected Buff mTertiaryBuff;

	/// <summary>
	/// mCond and mCondParam are parallel arrays of length three, so index i of one pairs with index
	/// i of the other.
	/// </summary>
	public ChrDefine.eCondition [] mCond = new ChrDefine.eCondition[3];
	public string [] mCondParam = new string[3]{"GRP_none","GRP_none","GRP_none"};

	protected string name = string.Empty;
	protected string explain = string.Empty;
	protected string prefix = string.Empty;

	public BaseSkill()
	{
	}

	public void setParent(AppCharacter chr)
	{
		mParent = chr;
	}

	public string getName { get { return name; } }
	public string getExplain { get { return explain; } }
	public string getPrefix { get { return prefix; } }
	/// <summary>
	/// Set-only property, so assignment goes through setPrefix and reading goes through getPrefix.
	/// </summary>
	public string setPrefix { set { prefix = value; } }
}
