using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Combines the duplicates of cards just got (a gacha draw, quest drops). For each monster handed
/// to SetInventoryId (by master id) that the player owns more than once, the newest copy is fed
/// (CombineInventory) to the copy of the highest level; locked cards and cards kept out of
/// automatic combining (autoCombineLock) are never used. The combines run one after another. When
/// any ran, the owned cards are reloaded and a message reports it; ResultOnOk (its button or the
/// back key) closes it. isActive is true while combines run or the message is shown; isFinish
/// tells that the last run has ended.
/// </summary>
public class AutoSyntheticController : MonoBehaviour
{
	private static AutoSyntheticController instance;

	private Queue<int> mQueue = new Queue<int>();
	private bool mIsRunning;
	private bool mIsResult;
	private int mCombineCount;

	public bool isFinish { get; private set; }

	/// <summary>The controller, made on the background frame when there is none.</summary>
	public static AutoSyntheticController getInstance()
	{
		if (instance == null)
		{
			GameObject gobj = new GameObject("AutoSyntheticController");
			if (LocationEntityBase<BackGroundFrame>.getInstance() != null)
			{
				gobj.transform.parent = LocationEntityBase<BackGroundFrame>.getInstance().transform;
			}
			instance = gobj.AddComponent<AutoSyntheticController>();
		}
		return instance;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public bool isActive()
	{
		return mIsRunning || mIsResult;
	}

	public void SetInventoryId(params int[] inventoryIds)
	{
		isFinish = false;
		foreach (int id in inventoryIds)
		{
			if (MonsterManager.IsCharaId(id))
			{
				mQueue.Enqueue(id);
			}
		}
		if (!isActive())
		{
			mCombineCount = 0;
			Next();
		}
	}

	/// <summary>Starts the next combine, or ends the run when no queued card has a duplicate.</summary>
	private void Next()
	{
		while (mQueue.Count > 0)
		{
			string mstId = mQueue.Dequeue().ToString();
			var copies = MonsterManager.FindTrn(c => c.Value.mstId == mstId && !c.Value.locked && !c.Value.autoCombineLock, c => c.Value.userInventoryId);
			if (copies == null || copies.Count() < 2)
			{
				continue;
			}
			TrnMonster material = copies.First().Value;
			TrnMonster baseCard = copies.Skip(1).OrderByDescending(c => c.Value.level).First().Value;

			mIsRunning = true;
			var json = gameObject.AddComponent<LoadJsons_CombineInventory>();
			json.base_id = baseCard.userInventoryId;
			json.material_ids.Add(material.userInventoryId);
			json.onFinish = (result) =>
			{
				Destroy(json);
				mCombineCount++;
				Next();
			};
			return;
		}

		mIsRunning = false;
		if (mCombineCount > 0)
		{
			mCombineCount = 0;
			mIsResult = true;
			MonsterManager.Reload();
			DialogController.openCommonDialog("AutoSyntheticController.Result", ResultOnOk);
		}
		else
		{
			isFinish = true;
		}
	}

	/// <summary>Closes the message of the run's combines; the run ends unless more cards wait.</summary>
	public void ResultOnOk()
	{
		if (!mIsResult)
		{
			return;
		}
		mIsResult = false;
		DialogController.setActive(false);
		// Cards handed while the message was shown are combined now.
		Next();
	}
}
