using UnityEngine;

/// <summary>
/// The attack menu setting of one telop or demo (AttackMenusetting row by name), with its tween
/// values in the types the animations use. A name without a row gives the table's defaults (zero).
/// </summary>
public class AttackMenusetting_Getter
{
	public class HitData
	{
	}

	public class Target
	{
	}

	private AttackMenusetting mSetting;

	public AttackMenusetting_Getter(string name)
	{
		ILoadJsonUserDefault<AttackMenusetting> table = ILoadJsonUserDefault<AttackMenusetting>.GetInstance();
		if (table != null && table.GetAll().ContainsKey(name))
		{
			mSetting = table.Get(name);
		}
		if (mSetting == null)
		{
			mSetting = new AttackMenusetting();
		}
	}

	public float tween_movetime
	{
		get { return (float)mSetting.tween_movetime; }
	}

	public float tween_start_waittime
	{
		get { return (float)mSetting.tween_start_waittime; }
	}

	public float tween_from_alpha
	{
		get { return (float)mSetting.tween_from_alpha; }
	}

	public Vector3 tween_from_position
	{
		get { return string.IsNullOrEmpty(mSetting.tween_from_position) ? Vector3.zero : MyRefretion.convertVector3(mSetting.tween_from_position); }
	}

	public Vector3 tween_from_scale
	{
		get { return string.IsNullOrEmpty(mSetting.tween_from_scale) ? Vector3.one : MyRefretion.convertVector3(mSetting.tween_from_scale); }
	}

	public iTween.EaseType tween_type
	{
		get { return string.IsNullOrEmpty(mSetting.tween_type) ? iTween.EaseType.linear : MyRefretion.convertiTweenEaseType(mSetting.tween_type); }
	}
}
