using System.Collections.Generic;

using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The battle as saved on the device at each turn (positions, life, buffs and counters of both
/// sides, the wave and the enemies defeated so far), so an interrupted quest can resume where it
/// stopped. version is QuestSaveUtil.current_version of the writer.
/// </summary>
public class BreakParamSaveData : ISavedata
{
	public string version { get; set; }
	public bool IsPlayBattle { get; set; }
	public int BattleProgress { get; set; }
	public Define.eGameMode gameMode { get; set; }
	public int mapId { get; set; }
	public int partId { get; set; }
	public int questId { get; set; }
	public string ContinueID { get; set; }
	public int WaveNum { get; set; }
	public int WaveBattleCondTurn { get; set; }
	public int WaveBattleElapsedTurn { get; set; }
	public int WaveContinueNum { get; set; }
	public string PlCtrlName { get; set; }
	public int PlTurnNum { get; set; }
	public int[] EnemyAtkCount { get; set; }
	public int[] EnemyBleedTurn { get; set; }
	public int[] EnemyBreakBoxCount { get; set; }
	public int[] EnemyBreakQuinqueCount { get; set; }
	[XmlIgnore]
	public List<Buff>[] EnemyBuffList { get; set; }
	/// <summary>EnemyBuffList as the XML save writes it (the serializer takes no arrays of lists).</summary>
	public Buff[][] EnemyBuffs { get { return ToArrays(EnemyBuffList); } set { EnemyBuffList = ToLists(value); } }
	public int[] EnemyCombination { get; set; }
	public Quaternion[] EnemyDir { get; set; }
	public int[] EnemyExtendKeepTurn { get; set; }
	public int[] EnemyExtendLevel { get; set; }
	public int[] EnemyLife { get; set; }
	public Vector3[] EnemyPos { get; set; }
	public int[] EnemyQsMode { get; set; }
	public int[] EnemyRCPower { get; set; }
	public int[] EnemySPSkillKeepTurn { get; set; }
	public uint[] EnemyStateFlag { get; set; }
	public int[] EnemyUseSPSkillCount { get; set; }
	public bool[] EnemyWeaponBroken { get; set; }
	public int[] GimmickDurability { get; set; }
	public int[] KillEmDataDeadWaveList { get; set; }
	public int[] KillEmDataMoneyList { get; set; }
	public string[] KillEmDataNameList { get; set; }
	public int[] KillEmDataTreasureKindList { get; set; }
	public int[] PlayerBleedTurn { get; set; }
	public int[] PlayerBreakBoxCount { get; set; }
	public int[] PlayerBreakQuinqueCount { get; set; }
	[XmlIgnore]
	public List<Buff>[] PlayerBuffList { get; set; }
	/// <summary>PlayerBuffList as the XML save writes it (the serializer takes no arrays of lists).</summary>
	public Buff[][] PlayerBuffs { get { return ToArrays(PlayerBuffList); } set { PlayerBuffList = ToLists(value); } }
	public int[] PlayerCombination { get; set; }
	public Quaternion[] PlayerDir { get; set; }
	public int[] PlayerExtendKeepTurn { get; set; }
	public int[] PlayerExtendLevel { get; set; }
	public bool[] PlayerIsUseSPSkill { get; set; }
	public int[] PlayerLife { get; set; }
	public bool[] PlayerOneMore { get; set; }
	public Vector3[] PlayerPos { get; set; }
	public int[] PlayerQsMode { get; set; }
	public int[] PlayerRCPower { get; set; }
	public int[] PlayerSPSkillKeepTurn { get; set; }
	public uint[] PlayerStateFlag { get; set; }
	public int[] PlayerUseSPSkillCount { get; set; }
	public bool[] PlayerWeaponBroken { get; set; }

	/// <summary>A copy whose arrays are copies too, so changing one save leaves the other as it was.</summary>
	public BreakParamSaveData Clone()
	{
		var copy = (BreakParamSaveData)MemberwiseClone();
		foreach(var p in typeof(BreakParamSaveData).GetProperties()){
			var a = p.GetValue(copy, null) as System.Array;
			if(a != null){
				p.SetValue(copy, a.Clone(), null);
			}
		}
		return copy;
	}

	static Buff[][] ToArrays(List<Buff>[] lists)
	{
		return lists == null ? null : System.Array.ConvertAll(lists, l => l == null ? null : l.ToArray());
	}

	static List<Buff>[] ToLists(Buff[][] arrays)
	{
		return arrays == null ? null : System.Array.ConvertAll(arrays, a => a == null ? null : new List<Buff>(a));
	}
}
