/*
 * Holds stage settings, including a name and turn limit, loaded by a default loader that keeps its
 * base API name.
 */
using UnityEngine;
using LitJson;

public class LoadJsons_Stagesetting : ILoadJsonUserDefault<Stagesetting>
{
	public override string getApiName()
	{
		return base.getApiName();
	}
}

[System.Serializable]
public class Stagesetting : ISetting {
	public string stage_info { get; set; }
	public string game_progress { get; set; }
	public string name { get; set; }
	public int max_turn { get; set; }
}
