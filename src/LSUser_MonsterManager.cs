/*
 * Declares which JSON loader types the monster manager location loads. List() returns the fixed
 * master tables followed by the six training tables in ReloadList, in that order. The
 * ReloadUnitList, ReloadEquipList and ReloadItemList arrays split those training tables into
 * monster, equipment and item pairs. Each pair also appears in ReloadList, and List() itself never
 * reads the three pair arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// --------------------------------------------
// データローディング
// --------------------------------------------

public class LSUser_MonsterManager<T> : ILoadStreamUserCollection<T>
{
	/// <summary>
	/// ロードするjsonの一覧.
	/// </summary>
	private Type[] MasterList = new Type[]{
		// master
		typeof( LoadJsons_MstDefines ),
		typeof(LoadJsons_MstMonster),
		typeof(LoadJsons_MstBuildUp),
		typeof(LoadJsons_MstAwaking),
		typeof(LoadJsons_MstGrowCoef),
		typeof(LoadJsons_MstLevelLimit),
		typeof(LoadJsons_MstExpTable),
		typeof(LoadJsons_MstEvolution),
		typeof(LoadJsons_LeaderSkillSetting),
		typeof(LoadJsons_PassiveSkillSetting),
		typeof(LoadJsons_MemberSkillSetting),
		typeof(LoadJsons_SpecialSkillSetting),
		typeof(LoadJsons_GetExpSpeech),
		typeof(LoadJsons_CardExplaine),
		typeof(LoadJsons_MstUserLevel),
		typeof(LoadJsons_CardGetSpeech),
		typeof( LoadJsons_MstLimitBreakMaterial ),
		// スロット用マスタ
		typeof( LoadJsons_WeaponData ),		    // 武器マスター
		typeof(LoadJsons_ItemData),				// アイテムマスター
		typeof(LoadJsons_LimitBreak),			// 各キャラ武器対応
		typeof(LoadJsons_GroupData),			// 武器とアイテムの属性関係
		typeof(LoadJsons_TitleData),			// 肩書マスター
		typeof(LoadJsons_SpecialData),		    // 俺つええマスター
		typeof(LoadJsons_Awake_data),
		typeof(LoadJsons_Awake_Type_Mess_Icon),
		// ナビチャラ
		typeof(LoadJsons_Navichara_Info),
		typeof(LoadJsons_MaskConditionsData),
		typeof(LoadJsons_MaskParamData),
	};

	/// <summary>
	/// ロードするjsonの一覧.
	/// </summary>
	public Type[] ReloadList = new Type[]{
		  // training
		  typeof(LoadJsons_TrnMonster)
		 ,typeof(LoadJsons_TrnMonsterLibrary)
		 ,typeof(LoadJsons_TrnEquip)
		 ,typeof(LoadJsons_TrnEquipLibrary)
		 ,typeof(LoadJsons_TrnItem)
		 ,typeof(LoadJsons_TrnItemLibrary)
	};

	/// <summary>
	/// Only the monster training loader and its library loader; both also appear in ReloadList.
	/// </summary>
	public Type[] ReloadUnitList = new Type[]{
		typeof(LoadJsons_TrnMonster),
		typeof(LoadJsons_TrnMonsterLibrary)
	};
	/// <summary>
	/// Only the equipment training loader and its library loader; both also appear in ReloadList.
	/// </summary>
	public Type[] ReloadEquipList = new Type[]{
		typeof(LoadJsons_TrnEquip),
		typeof(LoadJsons_TrnEquipLibrary)
	};
	/// <summary>
	/// Only the item training loader and its library loader; both also appear in ReloadList.
	/// </summary>
	public Type[] ReloadItemList = new Type[]{
		typeof(LoadJsons_TrnItem),
		typeof(LoadJsons_TrnItemLibrary)
	};
	
	/// <summary>
	/// Concatenation keeps order, so the master entries come first and, with the arrays as
	/// declared, the last six entries are the training loaders.
	/// </summary>
	public override Type[] List()
	{
		// ReloadList is read at call time, and ToArray builds a new array each call, so changing
		// the result leaves the fields untouched.
		return Enumerable.ToArray( Enumerable.Concat( MasterList, ReloadList ) );
	}
}
