/*
 * Serializable limit-break record implementing ISetting that holds level, cost and stat values
 * plus up to ten material ids. GetMaterialDic walks the slots through GetMaterialID and counts how
 * often each id appears.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LimitBreak : ISetting
{
	public String mst_id;
	public int now_level {get; set;}
	public int max_level {get; set;}
	public int synthetic_cost {get; set;}
	public String material1 {get; set;}
	public String material2 {get; set;}
	public String material3 {get; set;}
	public String material4 {get; set;}
	public String material5 {get; set;}
	public String material6 {get; set;}
	public String material7 {get; set;}
	public String material8 {get; set;}
	public String material9 {get; set;}
	public String material10 {get; set;}
	public int hp {get; set;}
	public int attack {get; set;}
	public int speed {get; set;}
	public int range {get; set;}
	public int assist_range {get; set;}
	public int push_power {get; set;}
	public int cost {get; set;}
	public int main_slot {get; set;}
	public int sub_slot {get; set;}
	public int heal {get; set;}
	public int passive_s {get; set;}
	public String passive_s_id {get; set;}



	/// <summary>
	/// Maps a zero-based index to material1 through material10; any index outside 0 to 9 gives an
	/// empty string.
	/// </summary>
	public string GetMaterialID(int index)
	{
		switch(index){
		case 0: return material1;
		case 1: return material2;
		case 2: return material3;
		case 3: return material4;
		case 4: return material5;
		case 5: return material6;
		case 6: return material7;
		case 7: return material8;
		case 8: return material9;
		case 9: return material10;
		}
		return string.Empty;
	}

	public Dictionary<string, int> GetMaterialDic()
	{
		Dictionary<string, int> dic = new Dictionary<string, int> ();
		// The bound comes from Define._evolution_material_max; any index past 9 reads as empty and
		// is skipped.
		for (int i=0; i<Define._evolution_material_max; i++) {
			string s = GetMaterialID(i);
			// Null or empty slots are left out, so a record with no materials returns an empty
			// dictionary.
			if(!string.IsNullOrEmpty(s)){
				// Repeated ids add up: if material1 and material3 are both "A", the result holds
				// "A" with a count of 2.
				if(dic.ContainsKey(s)){
					dic[s]++;
				}else{
					dic.Add(s, 1);
				}
			}
		}
		return dic;
	}
}
