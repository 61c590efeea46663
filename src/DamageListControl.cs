/*
 * Collects damage and heal amounts per target, keeping one entry per target character, then
 * applies the whole batch in Reflesh and empties it. Totals and per-target reads reflect only what
 * was added since the last Reflesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageListControl
{
	private List<PostDamageList> mDamageList = new List<PostDamageList>();

	public DamageListControl()
	{
	}

	public void addDamageList(AppCharacter chr, AppCharacter atkchr, int damage,int heal)
	{
		// Skipping all-zero calls keeps no-op entries out of the list.
		if(damage == 0 && heal == 0)
			return;

		for(int i=0;i<mDamageList.Count;i++)
		{
			// Merges by target, keeping the attacker from the first add: adding damage 30 and then
			// 20 to one target yields a single entry of 50.
			if(mDamageList[i].mChr == chr)
			{
				mDamageList[i].mDamage += damage;
				mDamageList[i].mHeal += heal;
				return;
			}
		}
		mDamageList.Add(new PostDamageList{mChr = chr,mAtkChr = atkchr,mDamage = damage, mHeal = heal});
	}

	public void Reflesh()
	{
		for(int i=0;i<mDamageList.Count;i++)
		{
			if(mDamageList[i].mDamage > 0)
			{
				mDamageList[i].mChr.AddDamage(mDamageList[i].mDamage,mDamageList[i].mAtkChr,false,true);
				mDamageList[i].mChr.animDamageReq(mDamageList[i].mAtkChr,AnimBase.eANIMNO.DAMAGE_HIGH_W);
			}

			// Only a negative heal total is applied, passed to AddDamage unchanged.
			if(mDamageList[i].mHeal < 0)
			{
				mDamageList[i].mChr.AddDamage(mDamageList[i].mHeal,mDamageList[i].mAtkChr,false,true);
			}
		}
		// Clearing afterwards means getTotalDamage and getDamage return 0 until new entries
		// arrive.
		mDamageList.Clear();
	}

	public int getTotalDamage
	{
		get {
				int wTotalDamage = 0;
				for(int i=0;i<mDamageList.Count;i++)
				{
					wTotalDamage += mDamageList[i].mDamage;
				}
				return wTotalDamage;
			}
	}

	public int getDamage(AppCharacter takechr)
	{
		for(int i=0;i<mDamageList.Count;i++)
		{
			// Returns 0 when the target has no entry or its summed damage is not positive.
			if(mDamageList[i].mDamage > 0 && mDamageList[i].mChr == takechr)
			{
				return mDamageList[i].mDamage;
			}
		}
		return 0;
	}

	private class PostDamageList
	{
		public AppCharacter	mChr;
		public AppCharacter	mAtkChr;
		public int			mDamage;
		public int			mHeal;
	}
}
