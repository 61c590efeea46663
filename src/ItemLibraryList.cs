/// <summary>
/// The library's item list as the filter dialog addresses it: its filter flags and "FilterList" are
/// those of the equipment list (EquipLibraryList).
/// </summary>
public class ItemLibraryList : EquipLibraryList
{
}
