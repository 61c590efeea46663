using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Settings of the quest being played, put on the quest's objects: the options of each wave
/// (boss message, win condition of the wave).
/// </summary>
public class QuestConfigParams : MonoBehaviour
{
	public List<WaveOptionData> waveOptionList = new List<WaveOptionData>();

	/// <summary>The settings of the loaded quest, or null outside a quest.</summary>
	public static QuestConfigParams getQuestConfig()
	{
		return FindObjectOfType<QuestConfigParams>();
	}

	/// <summary>The options of wave (0 first); false when the quest sets none for it.</summary>
	public bool getWaveOptionData(int wave, out WaveOptionData data)
	{
		data = (wave >= 0 && wave < waveOptionList.Count) ? waveOptionList[wave] : null;
		return data != null;
	}
}
