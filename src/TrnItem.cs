/*
 * Holds one owned item row (id, category, count, new flag) and its loader. mst looks up the item's
 * master entry by item_id through MonsterManager on first read and keeps the first match.
 */
using System;
using LitJson;
using System.Collections.Generic;
using System.Linq;

public class JsonData_TrnItem :  JsonData{
}

[System.Serializable]
public class TrnItem : ISetting
{
	bool _isNew = false;
	ItemData _mst = null;
	
	public TrnItem(){
	}
	public TrnItem( JsonData v ) {
	}

	public string item_id {
		get;
		set;
	}
	public int category {
		get;
		set;
	}

	public int num {
		get;
		set;
	}

	public bool isNew {
		get {
			return _isNew;
		}
		set { 
			_isNew = value;
		}
	}

	public ItemData mst {
		get {
			if (_mst == null) {
				// Selects master items whose index equals item_id.
				List<ItemData> list = MonsterManager.FindMasterItem( f => f.index == @item_id, null, false );
				// Returns null without caching, so the next read runs the search again.
				if(list == null)	return null;
				// An empty result leaves _mst null, so a later read also searches again.
				_mst = ( list.Count() > 0 ) ? list.First() : null;
			}
			return _mst;
		}
	}
}

public class TrnItemGetter : ISettingGetter<JsonData_TrnItem,TrnItem>
{
}

/// <summary>
/// 所持アイテム一覧 (API TrnItem)
/// </summary>
public class LoadJsons_TrnItem : ILoadJsonUserNlib<JsonData_TrnItem, TrnItem>
{
	public override string getMyApiName(){ return ApiTarget.Name.TrnItem.ToString(); }
	/// <summary>
	/// An empty dictionary, so the request adds no post fields.
	/// </summary>
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
