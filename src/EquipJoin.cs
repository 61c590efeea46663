/// <summary>
/// An equipment card as the lists show it: master row, owned row and library row together.
/// </summary>
public class EquipJoin {
	public EquipJoin () {
	}
	public WeaponData mst { get; set; }
	public TrnEquip trn { get; set; }
	public TrnEquipLibrary lib { get; set; }
}
