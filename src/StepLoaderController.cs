using UnityEngine;

/// <summary>
/// The battle's waves (blocks) of the quest being played: dataclass.current is the wave being
/// played (1 first), dataclass.max the quest's last wave (the waves its QuestConfigParams sets
/// options for, at least 1). Next and Prev move to the following or previous wave and load it,
/// Reload loads the current one again; a wave counts as loaded (isLoadFinished) once the quest
/// location, which brings the waves' content, reports its loading finished and its characters are made again. The controller is
/// made on first use and lives with the quest.
/// </summary>
public class StepLoaderController : MonoBehaviour
{
	public class DataClass
	{
		public int current = 1;
		public int max = 1;
	}

	private static StepLoaderController mInstance;
	public DataClass dataclass = new DataClass();
	private bool mIsLoading;
	private bool mIsWaveLoading;

	public static StepLoaderController instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject obj = new GameObject(typeof(StepLoaderController).ToString());
				mInstance = obj.AddComponent<StepLoaderController>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public void Next()
	{
		updateMax();
		if (dataclass.current < dataclass.max)
		{
			dataclass.current++;
		}
		Reload();
	}

	public void Prev()
	{
		if (dataclass.current > 1)
		{
			dataclass.current--;
		}
		Reload();
	}

	/// <summary>
	/// Loads the current wave: once the quest location is there, its characters are made again (the battle empties its
	/// lists for them, a resumed battle too), each put in the battle's lists by its decorator.
	/// </summary>
	public void Reload()
	{
		updateMax();
		mIsLoading = true;
		Quest quest = LocationEntityBase<Quest>.getInstance();
		if (quest != null && quest.isProgressFinish)
		{
			StartCoroutine(LoadWave(quest));
		}
	}

	System.Collections.IEnumerator LoadWave(Quest quest)
	{
		mIsWaveLoading = true;
		foreach (AppCharacter chara in quest.GetComponentsInChildren<AppCharacter>(true))
		{
			Destroy(chara.gameObject);
		}
		yield return StartCoroutine(new LoadPrefabs(quest.transform, quest.AutoComponentName(), true).Load());
		mIsWaveLoading = false;
	}

	public bool isLoadFinished()
	{
		if (mIsLoading && !mIsWaveLoading)
		{
			Quest quest = LocationEntityBase<Quest>.getInstance();
			mIsLoading = quest == null || !quest.isProgressFinish;
		}
		return !mIsLoading;
	}

	void updateMax()
	{
		QuestConfigParams config = QuestConfigParams.getQuestConfig();
		dataclass.max = Mathf.Max(1, config != null ? config.waveOptionList.Count : 1, dataclass.current);
	}
}
