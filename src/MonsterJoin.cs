/// <summary>
/// Bundles an MstMonster, a TrnMonster and a TrnMonsterLibrary into one object with settable
/// properties.
/// </summary>
public class MonsterJoin {
	public MonsterJoin () {
	}
	public MstMonster mst { get; set; }
	public TrnMonster trn { get; set; }
	public TrnMonsterLibrary lib { get; set; }
}
