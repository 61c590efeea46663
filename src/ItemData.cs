/*
 * Serializable item record implementing ISetting; its two computed properties derive values from
 * rare and chara_book_id.
 */
using System;

[Serializable]
public class ItemData : ISetting
{
	public String assetbundle {get; set;}

	public String card_id {get; set;}

	public String name {get; set;}

	public int category {get; set;}

	private int _rare;
	public int rare {
		get { return _rare; }
		set { _rare = value; }
	}

	public int item_rare {
		// Read-only offset view of rare, so a rare of 23 reads as 3.
		get { return _rare - 20; }
	}

	public int element {get; set;}

	public int exp_base {get; set;}

	public int chara_race {get; set;}

	public int effect_value {get; set;}

	public int cost {get; set;}

	public String explain_text {get; set;}

	public int library_id{ get { return GetLibraryId (); } }

	public String chara_book_id {get; set;}

	public String charge {get; set;}

	public String non_attribute_name {get; set;}

	private int GetLibraryId()
	{
		int id = 0;
		// Parses the stored text as an integer, so a null or non-numeric chara_book_id throws;
		// "100005" yields 5.
		id = int.Parse (chara_book_id) - 100000;

		return id;
	}
}
