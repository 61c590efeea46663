/// <summary>
/// An item card as the lists show it: master row, owned row and library row together.
/// </summary>
public class ItemJoin {
	public ItemJoin () {
	}
	public ItemData mst { get; set; }
	public TrnItem trn { get; set; }
	public TrnItemLibrary lib { get; set; }
}
