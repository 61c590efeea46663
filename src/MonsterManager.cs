/*
 * Provides static lookups over monster, equipment and item data, combining master records, owned
 * records and library records that ISettingGetter.GetAll supplies, plus a numeric id scheme that
 * maps each id range to a card type. Each category follows the same path: a Count check guards the
 * call to the sorting Find method, and a Join method then pairs each master entry with either a
 * library record and a default owned record (library view) or with a real owned record (having
 * view). The instance side lazily builds one LSUser_MonsterManager bound to this object's
 * GameObject. Reload methods swap loader components on that GameObject, and isProgressFinish polls
 * whether the present loaders report loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

public class MonsterManager : Lobby_Basic<MonsterManager> {
    /// <summary>
    /// Backing store for the collection property, typed as object and filled on first access.
    /// </summary>
    private object _collection = null;
    /// <summary>
    /// Card kinds whose numeric value, multiplied by CARDTYPE_OFFSET, gives the first master id of
    /// that kind's block.
    /// </summary>
    public	enum CardType{
        None,
        Chara,
        Equip,
        Item,
        Max,
    }
    /// <summary>
    /// Width of each card type's id block, so each kind owns 100000 consecutive ids.
    /// </summary>
    public	static readonly int CARDTYPE_OFFSET		= 100000;
    /// <summary>
    /// Chara ids start at 1 * 100000 = 100000; equip ids start at 200000 and item ids at 300000.
    /// </summary>
    public	static readonly int MSTID_CHARA			= (int)CardType.Chara * CARDTYPE_OFFSET;
    public	static readonly int MSTID_EQUIP			= (int)CardType.Equip * CARDTYPE_OFFSET;
    public	static readonly int MSTID_ITEM			= (int)CardType.Item * CARDTYPE_OFFSET;

    /// <summary>
    /// Empty override, so no message table entries are registered here.
    /// </summary>
    public override void setMessageTable()
    {
    }
    
    /// <summary>
    /// 渡されたmstIDがキャラのものか
    /// </summary>
    public	static bool IsCharaId( int mst_id )
    {
        // Half-open range: 100000 through 199999 count as chara, and 200000 already counts as
        // equip.
        return (MSTID_CHARA <= mst_id && mst_id < MSTID_EQUIP);
    }
    /// <summary>
    /// 渡されたmstIDが装備のものか
    /// </summary>
    public	static bool IsEquipId( int mst_id )
    {
        return (MSTID_EQUIP <= mst_id && mst_id < MSTID_ITEM);
    }
    /// <summary>
    /// 渡されたmstIDがアイテムのものか
    /// </summary>
    public	static bool IsItemId( int mst_id )
    {
        // Item has no upper bound, so any id from 300000 upward is reported as an item, including
        // 400000 and beyond.
        return (MSTID_ITEM <= mst_id);
    }
    /// <summary>
    /// Checks run in block order, so each id matches at most one kind; ids below 100000, including
    /// zero and negatives, give None.
    /// </summary>
    public	static CardType GetCardType( int mst_id )
    {
        if( IsCharaId(mst_id) ) return CardType.Chara;
        if( IsEquipId(mst_id) ) return CardType.Equip;
        if( IsItemId(mst_id) ) return CardType.Item;

        return CardType.None;
    }
    /// <summary>
    /// Adds the block start to a zero-based index, e.g. index 5 with Equip gives 5 + 2 * 100000 =
    /// 200005. The index is not range-checked, so index 100000 with Chara yields 200000, which
    /// GetCardType reports as Equip.
    /// </summary>
    public	static int IndexToMstId( int index, CardType type )
    {
        return (int)(index + ((int)type * CARDTYPE_OFFSET));
    }




    #region 旧モンスターShop
    /// <summary>
    /// モンスター図鑑の合流済みモンスターを取得
    /// </summary>
    public static IEnumerable<MonsterJoin> JoinOfLibrary(Func<MstMonster, bool> filter = null, Func<MstMonster, object> order = null, bool isDescending = false)
    {
        // A null filter is passed on unchanged; MstMonsterCount and FindMaster both treat null as
        // match-all.
        Func<MstMonster, bool> f = filter;
        // The default order parses index as an integer so that "9" sorts before "10"; int.Parse
        // throws if an index is not numeric.
        Func<MstMonster, object> f2 = order ?? ((MstMonster mst) => (int.Parse(mst.index)));
        // The count uses the same filter that FindMaster applies, so a positive count means
        // FindMaster finds at least one match and returns a list rather than null.
        if (MstMonsterCount(f) > 0)
        {
            List<MstMonster> mstMonster = MonsterManager.FindMaster(f, f2, isDescending);
            List<TrnMonsterLibrary> trnMonsterLibrayList = FindTrnLib();
            List<MonsterJoin> result = new List<MonsterJoin>();
            foreach (var mst in mstMonster)
            {
                // A chara_book_id of 0 means the monster has no library entry, so it is left out
                // of the library view.
                if (mst.chara_book_id == 0) continue;
                // Keeps only the first monster per book id in sort order, so several masters
                // sharing one book id yield a single row. The linear search makes this loop
                // quadratic in the number of masters.
                var temp = result.Find(obj => obj.mst.chara_book_id == mst.chara_book_id);
                if (temp != null) continue;

                // List.Find returns null when no library record has this book id, so lib can be
                // null for entries that have not been registered yet.
                TrnMonsterLibrary trn_lib = trnMonsterLibrayList.Find(obj => int.Parse(obj.index) == mst.chara_book_id);
                if (mst != null)
                {
                    var monsterJoin = new MonsterJoin();
                    monsterJoin.lib = trn_lib;
                    monsterJoin.mst = mst;
                    // The library view has no owned record, so it gets a synthetic one.
                    monsterJoin.trn  = SetDefaultTrn(mst);
                    result.Add(monsterJoin);
                }
            }
            return result;
        }
        return new List<MonsterJoin>();
    }

    /// <summary>
    /// Builds a display-only owned record at maximum level, no awakening and the master's full
    /// limit-break count; it is not stored anywhere.
    /// </summary>
    static TrnMonster SetDefaultTrn(MstMonster mst)
    {
        return new TrnMonster()
        {
            mstId = mst.index,
            level = mst.max_level,
            awkCount = 0,
            limitbreakCount = mst.limit_num
        };
    }

    /// <summary>
    /// Unlike JoinOfLibrary, descending order is the default here and the default key is the raw
    /// index string.
    /// </summary>
    public static IEnumerable<MonsterJoin> JoinOfHaving(Func<MstMonster, bool> filter = null, Func<MstMonster, object> order = null, bool isDescending = true)
    {
        Func<MstMonster, bool> f = filter;
        Func<MstMonster, object> f2 = order ?? ((MstMonster mst) => (mst.index));
        if (MstMonsterCount(f) > 0)
        {
            List<MstMonster> mstMonster = MonsterManager.FindMaster(f, f2, isDescending);
            // One row is built per owned monster, so an owned monster appears as many times as it
            // is owned.
            var trnMonster = ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Values;
     
            List<MonsterJoin> result = new List<MonsterJoin>();
            // Row order follows the owned-record collection, not the master sort; the sorted
            // master list only serves as the lookup table.
            foreach (var trn in trnMonster)
            {
                // Owned records whose mstId is outside the filtered master list are dropped, which
                // is how the filter narrows the owned view.
                var mst = mstMonster.Find(obj => obj.index == trn.mstId);
                if (mst != null)
                {
                    var monsterJoin = new MonsterJoin();
                    monsterJoin.trn = trn;
                    monsterJoin.mst = mst;
                    result.Add(monsterJoin);
                }
            }
            return result;
        }
        return new List<MonsterJoin>();
    }
    #endregion

    /// <summary>
    /// trnMonsterのデータの個数を得る
    /// </summary>
    public static int TrnMonsterCount()
    {
        // Counts every owned monster record, with no filtering.
        return ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Values.Count();

    }

    /// <summary>
    /// mstMonsterをフィルター条件に沿って絞った値の個数を得る
    /// </summary>
    public static int MstMonsterCount(Func<MstMonster, bool> filter = null)
    {
        // Null filter means count every master monster.
        filter = filter ?? ((f) => true);
        return ISettingGetter<JsonData, MstMonster>.GetAll().Values.Count(filter);
    }

    /// <summary>
    /// モンスターの持ち物IDを元にモンスターを取得
    /// </summary>
    public static MstMonster getMonster(string inventoryId)
    {
        // Single throws unless exactly one master entry has this index, so duplicate indexes in
        // the master data make this call throw.
        return FindMaster(f => f.index == inventoryId, null).Single();
    }

    /// <summary>
    /// GetAllで取得できるMstMonster群をフィルターと並び順で絞る
    /// </summary>
    public static List<MstMonster> FindMaster(Func<MstMonster, bool> filter, Func<MstMonster, object> order, bool isDescending = false)
    {
        // Null arguments fall back to match-all and ordering by the index string. That string
        // order is lexical, so "10" sorts before "9".
        filter = filter ?? ((f) => true);
        order = order ?? ((f) => f.index);
        // Returns null rather than an empty list when nothing matches, so callers must check the
        // result or first confirm a positive count.
        if (ISettingGetter<JsonData, MstMonster>.GetAll().Values.Where((c) => filter(c)).Count() > 0)
        {
            if (isDescending)
            {
                // The source is enumerated again after the existence check, and the filter runs
                // once more for every element.
                var persons = ISettingGetter<JsonData, MstMonster>.GetAll().Values.Select(c => c);
                persons = persons.Where(c => filter(c));
                // A key selector returning mixed types (for example int and string) makes the
                // comparer throw while sorting.
                persons = persons.OrderByDescending(c => order(c));
                List<MstMonster> mstMonster = new List<MstMonster>();
                // Copies the sorted sequence into a new list, so the result is a snapshot and does
                // not change if the settings data changes later.
                foreach (var person in persons)
                {
                    mstMonster.Add(person);
                }

                return mstMonster;
            }
            else
            {
                var persons = ISettingGetter<JsonData, MstMonster>.GetAll().Values.Select(c => c);
                persons = persons.Where(c => filter(c));
                persons = persons.OrderBy(c => order(c));
                List<MstMonster> mstMonster = new List<MstMonster>();
                foreach (var person in persons)
                {
                    mstMonster.Add(person);
                }

                return mstMonster;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Works on key/value pairs from GetAll, so filters and keys can use the dictionary key as well
    /// as the owned monster record.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, TrnMonster>> FindTrn(Func<KeyValuePair<string, TrnMonster>, bool> filter, Func<KeyValuePair<string, TrnMonster>, object> order, bool isDescending = true)
    {
        filter = filter ?? ((f) => true);
        order = order ?? ((f) => f.Value.index);
        if (ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Where((c) => filter(c)).Count() > 0)
        {
            if (isDescending)
            {
                // Unlike FindMaster, the query is returned unmaterialized. GetAll, the filter and
                // the sort run again each time the result is enumerated.
                var persons = ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Where(c => filter(c)).OrderByDescending(c => order(c)).Select(c => c);

                return persons;
            }
            else
            {
                var persons = ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Where(c => filter(c)).OrderBy(c => order(c)).Select(c => c);

                return persons;
            }
        }
        else
        {
            // Null when nothing matches, even though the return type is a sequence.
            return null;
        }
    }
	
    #region モンスター
    /// <summary>
    /// trn_libraryのリストを作る
    /// </summary>
    private static List<TrnMonsterLibrary> FindTrnLib()
    {
        // A null dictionary from GetAll gives an empty list instead of an exception.
        Dictionary<string, TrnMonsterLibrary> dict = ISettingGetter<JsonData_TrnMonsterLibrary, TrnMonsterLibrary>.GetAll();
        if (dict != null)
        {
            // Copies the values into a new list on every call, so callers can modify the list
            // without touching the stored dictionary.
            return new List<TrnMonsterLibrary>(dict.Values);
        }
        else
        {
            return new List<TrnMonsterLibrary>();
        }
    }

    /// <summary>
    /// Same shape as FindMaster but over library records, defaulting to descending order by the
    /// library index.
    /// </summary>
    public static List<TrnMonsterLibrary> FindTrnLib(Func<TrnMonsterLibrary, bool> filter, Func<TrnMonsterLibrary, object> order, bool isDescending = true)
    {
        filter = filter ?? ((f) => true);
        order = order ?? ((f) => f.index);
        // Each FindTrnLib() call rebuilds the list, so the existence check and the query below
        // read the stored dictionary separately.
        if (FindTrnLib().Where((c) => filter(c)).Count() > 0)
        {
            if (isDescending)
            {
                var persons = FindTrnLib().Where(c => filter(c)).OrderByDescending(c => order(c)).Select(c => c);
                List<TrnMonsterLibrary> trnMonsterLibrary = new List<TrnMonsterLibrary>();
                foreach (var person in persons)
                {
                    trnMonsterLibrary.Add(person);
                }

                return trnMonsterLibrary;
            }
            else
            {
                var persons = FindTrnLib().Where(c => filter(c)).OrderBy(c => order(c)).Select(c => c);
                List<TrnMonsterLibrary> trnMonsterLibrary = new List<TrnMonsterLibrary>();
                foreach (var person in persons)
                {
                    trnMonsterLibrary.Add(person);
                }
                return trnMonsterLibrary;
            }
        }
        else
        {
            // Null when no library record passes the filter.
            return null;
        }
    }
    #endregion

    #region 装備
    /// <summary>
    /// 装備図鑑の合流済みモンスターを取得
    /// </summary>
    public static IEnumerable<EquipJoin> JoinOfEquipLibrary(Func<WeaponData, bool> filter = null, Func<WeaponData, object> order = null, bool isDescending = false)
    {
        Func<WeaponData, bool> f = filter;
        // Default order parses the weapon index as an integer, so a non-numeric index throws.
        Func<WeaponData, object> f2 = order ?? ((WeaponData mst) => (int.Parse(mst.index)));
        // Positive count means FindMasterEquip will not return null for this filter.
        if (WeaponDataCount(f) > 0)
        {
            List<WeaponData> weaponData = MonsterManager.FindMasterEquip(f, f2, isDescending);
            List<TrnEquipLibrary> trnEquipLibrayList = FindTrnEquipLib();
            List<EquipJoin> result = new List<EquipJoin>();
            foreach (var mst in weaponData)
            {
                // weapon_book_id is a string, so it is parsed to test for 0. The dedup check and
                // the library lookup below compare the raw strings instead.
                if (int.Parse(mst.weapon_book_id) == 0) continue;
                // First weapon per book id in sort order wins; later weapons with the same book id
                // are skipped.
                var temp = result.Find(obj => obj.mst.weapon_book_id == mst.weapon_book_id);
                if (temp != null) continue;

                // Matches the library record by string equality with the book id and yields null
                // when none exists.
                TrnEquipLibrary trn_lib = trnEquipLibrayList.Find(obj => obj.index == mst.weapon_book_id);
                if (mst != null)
                {
                    var equipJoin = new EquipJoin();
                    equipJoin.lib = trn_lib;
                    equipJoin.mst = mst;
                    equipJoin.trn  = SetDefaultTrn(mst);
                    result.Add(equipJoin);
                }
            }
            return result;
        }
        return new List<EquipJoin>();
    }

    /// <summary>
    /// Builds a display-only owned equip at maximum level with no awakening; the limit-break count
    /// depends on the race value.
    /// </summary>
    static TrnEquip SetDefaultTrn(WeaponData mst)
    {
        // chara_race is cast directly to eRace, so a value with no named member falls into the
        // default branch.
        ChrDefine.eRace race = (ChrDefine.eRace)mst.chara_race;
        switch(race)
        {
            // MASK equipment is shown with zero limit breaks instead of the master's limit_num.
            case ChrDefine.eRace.MASK:
                return new TrnEquip()
                {
                    mstId = mst.index,
                    level = mst.max_level,
                    awkCount = 0,
                    limitbreakCount = 0
                };
            // HYBRID, QUINQUE and every other race get the full limit_num.
            case ChrDefine.eRace.HYBRID:
            case ChrDefine.eRace.QUINQUE:
            default:
                return new TrnEquip()
                {
                    mstId = mst.index,
                    level = mst.max_level,
                    awkCount = 0,
                    limitbreakCount = mst.limit_num
                };
        }
    }

    /// <summary>
    /// Owned-equip view; defaults to descending order by the raw index string.
    /// </summary>
    public static IEnumerable<EquipJoin> JoinOfHavingEquip(Func<WeaponData, bool> filter = null, Func<WeaponData, object> order = null, bool isDescending = true)
    {
        Func<WeaponData, bool> f = filter;
        Func<WeaponData, object> f2 = order ?? ((WeaponData mst) => (mst.index));
        if (WeaponDataCount(f) > 0)
        {
            List<WeaponData> weaponData = MonsterManager.FindMasterEquip(f, f2, isDescending);
            var trnEquip = ISettingGetter<JsonData_TrnEquip, TrnEquip>.GetAll().Values;
     
            List<EquipJoin> result = new List<EquipJoin>();
            // One row per owned equip record, in the order of the owned collection.
            foreach (var trn in trnEquip)
            {
                // Owned equips with no matching weapon in the filtered list are dropped.
                var mst = weaponData.Find(obj => obj.index == trn.mstId);
                if (mst != null)
                {
                    var equipJoin = new EquipJoin();
                    equipJoin.trn = trn;
                    equipJoin.mst = mst;
                    result.Add(equipJoin);
                }
            }
            return result;
        }
        return new List<EquipJoin>();
    }
    #endregion

    #region 装備マスター関連
    /// <summary>
    /// trnEquipのデータの個数を得る
    /// </summary>
    public static int TrnEquipCount()
    {
        // Counts every owned equip record, with no filter.
        return ISettingGetter<JsonData_TrnEquip, TrnEquip>.GetAll().Values.Count();
    }

    /// <summary>
    /// weaponDataをフィルター条件に沿って絞った値の個数を得る
    /// </summary>
    public static int WeaponDataCount(Func<WeaponData, bool> filter = null)
    {
        filter = filter ?? ((f) => true);
        // Null filter means count every weapon master entry.
        return ISettingGetter<JsonData, WeaponData>.GetAll().Values.Count(filter);
    }

    /// <summary>
    /// 装備の持ち物IDを元に装備を取得
    /// </summary>
    public static WeaponData getEquip(string inventoryId)
    {
        // Single throws unless exactly one weapon has this index.
        return FindMasterEquip(f => f.index == inventoryId, null).Single();
    }

    /// <summary>
    /// GetAllで取得できるWeaponData群をフィルターと並び順で絞る
    /// </summary>
    public static List<WeaponData> FindMasterEquip(Func<WeaponData, bool> filter, Func<WeaponData, object> order, bool isDescending = false)
    {
        // Same defaults as FindMaster: match-all and ordering by the index string.
        filter = filter ?? ((f) => true);
        order = order ?? ((f) => f.index);
        // Null, not an empty list, is returned when no weapon passes the filter.
        if (ISettingGetter<JsonData, WeaponData>.GetAll().Values.Where((c) => filter(c)).Count() > 0)
        {
            if (isDescending)
            {
                var persons = ISettingGetter<JsonData, WeaponData>.GetAll().Values.Select(c => c);
                persons = persons.Where(c => filter(c));
                persons = persons.OrderByDescending(c => order(c));
                List<WeaponData> weaponData = new List<WeaponData>();
                foreach (var person in persons)
                {
                    weaponData.Add(person);
                }

                return weaponData;
            }
            else
            {
                var persons = ISettingGetter<JsonData, WeaponData>.GetAll().Values.Select(c => c);
                persons = persons.Where(c => filter(c));
                persons = persons.OrderBy(c => order(c));
                List<WeaponData> weaponData = new List<WeaponData>();
                foreach (var person in persons)
                {
                    weaponData.Add(person);
                }

                return weaponData;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Overload of FindTrn for owned equips, chosen by the key/value pair type of the filter.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, TrnEquip>> FindTrn(Func<KeyValuePair<string, TrnEquip>, bool> filter, Func<KeyValuePair<string, TrnEquip>, object> order, bool isDescending = true)
    {
        filter = filter ?? ((f) => true);
        order = order ?? ((f) => f.Value.index);
        if (ISettingGetter<JsonData_TrnEquip, TrnEquip>.GetAll().Where((c) => filter(c)).Count() > 0)
        {
            if (isDescending)
            {
                // Returned as a lazy query; enumerating it again repeats GetAll, filter and sort.
                var equips = ISettingGetter<JsonData_TrnEquip, TrnEquip>.GetAll().Where(c => filter(c)).OrderByDescending(c => order(c)).Select(c => c);

                return equips;
            }
            else
            {
                var equips = ISettingGetter<JsonData_TrnEquip, TrnEquip>.GetAll().Where(c => filter(c)).OrderBy(c => order(c)).Select(c => c);

                return equips;
            }
        }
        else
        {
            // Null when no owned equip passes the filter.
            return null;
        }
    }

    #endregion

    #region 装備ライブラリ関連
    /// <summary>
    /// trn_libraryのリストを作る
    /// </summary>
    private static List<TrnEquipLibrary> FindTrnEquipLib()
    {
        // A null dictionary from GetAll gives an empty list.
        Dictionary<string, TrnEquipLibrary> dict = ISettingGetter<JsonData_TrnEquipLibrary, TrnEquipLibrary>.GetAll();
        if (dict != null)
        {
            return new List<TrnEquipLibrary>(dict.Values);
        }
        else
        {
            return new List<TrnEquipLibrary>();
        }
    }
    #endregion
    #region アイテム
    /// <summary>
    /// アイテム図鑑の合流済みモンスターを取得
    /// </summary>
    public static IEnumerable<ItemJoin> JoinOfItemLibrary(Func<ItemData, bool> filter = null, Func<ItemData, object> order = null, bool isDescending = false)
    {
        Func<ItemData, bool> f = filter;
        // Default order parses the item index as an integer.
        Func<ItemData, object> f2 = order ?? ((ItemData mst) => (int.Parse(mst.index)));
        // Positive count means FindMasterItem will not return null here.
        if (ItemDataCount(f) > 0)
        {
            List<ItemData> itemData = MonsterManager.FindMasterItem(f, f2, isDescending);
            List<TrnItemLibrary> trnItemLibrayList = FindTrnItemLib();
            List<ItemJoin> result = new List<ItemJoin>();
            foreach (var mst in itemData)
            {
                // Items use chara_book_id, parsed from a string; items with book id 0 are skipped.
                if (int.Parse(mst.chara_book_id) == 0) continue;
                // Unlike the monster and equip views, items sharing a book id are not
                // deduplicated, so every such item gets its own row. The library match compares
                // both ids as integers, so "01" and "1" match.
                TrnItemLibrary trn_lib = trnItemLibrayList.Find(obj => int.Parse(obj.index) == int.Parse(mst.chara_book_id));
                if (mst != null)
                {
                    var itemJoin = new ItemJoin();
                    itemJoin.lib = trn_lib;
                    itemJoin.mst = mst;
                    itemJoin.trn  = SetDefaultTrn(mst);
                    result.Add(itemJoin);
                }
            }
            return result;
        }
        return new List<ItemJoin>();
    }

    /// <summary>
    /// Display-only owned item with quantity 0, keyed to the master index.
    /// </summary>
    static TrnItem SetDefaultTrn(ItemData mst)
    {
        return new TrnItem()
        {
            item_id = mst.index,
            num = 0
        };
    }

    /// <summary>
    /// Owned-item view; defaults to descending order by the raw index string.
    /// </summary>
    public static IEnumerable<ItemJoin> JoinOfHavingItem(Func<ItemData, bool> filter = null, Func<ItemData, object> order = null, bool isDescending = true)
    {
        Func<ItemData, bool> f = filter;
        Func<ItemData, object> f2 = order ?? ((ItemData mst) => (mst.index));
        if (ItemDataCount(f) > 0)
        {
            List<ItemData> itemData = MonsterManager.FindMasterItem(f, f2, isDescending);
            var trnItem = ISettingGetter<JsonData_TrnItem, TrnItem>.GetAll().Values;
     
            List<ItemJoin> result = new List<ItemJoin>();
            // One row per owned item record, in the order of the owned collection.
            foreach (var trn in trnItem)
            {
                // Matches owned items through item_id against the master index; items outside the
                // filtered list are dropped.
                var mst = itemData.Find(obj => obj.index == trn.item_id);
                if (mst != null)
                {
                    var itemJoin = new ItemJoin();
                    itemJoin.trn = trn;
                    itemJoin.mst = mst;
                    result.Add(itemJoin);
                }
            }
            return result;
        }
        return new List<ItemJoin>();
    }
    #endregion

    #region アイテムマスター関連
    /// <summary>
    /// trnItemのデータの個数を得る
    /// </summary>
    public static int TrnItemCount()
    {
        // Counts every owned item record, with no filter.
        return ISettingGetter<JsonData_TrnItem, TrnItem>.GetAll().Values.Count();
    }

    /// <summary>
    /// ItemDataをフィルター条件に沿って絞った値の個数を得る
    /// </summary>
    public static int ItemDataCount(Func<ItemData, bool> filter = null)
    {
        filter = filter ?? ((f) => true);
        // Null filter means count every item master entry.
        return ISettingGetter<JsonData, ItemData>.GetAll().Values.Count(filter);
    }

    /// <summary>
    /// アイテムの持ち物IDを元に装備を取得
    /// </summary>
    public static ItemData getItem(string inventoryId)
    {
        // Single throws unless exactly one item has this index.
        return FindMasterItem(f => f.index == inventoryId, null).Single();
    }

    /// <summary>
    /// GetAllで取得できるItemData群をフィルターと並び順で絞る
    /// </summary>
    public static List<ItemData> FindMasterItem(Func<ItemData, bool> filter, Func<ItemData, object> order, bool isDescending = false)
    {
        // Same defaults as the other master finders: match-all and ordering by the index string.
        filter = filter ?? ((f) => true);
        order = order ?? ((f) => f.index);
        // Null is returned when no item passes the filter.
        if (ISettingGetter<JsonData, ItemData>.GetAll().Values.Where((c) => filter(c)).Count() > 0)
        {
            if (isDescending)
            {
                var persons = ISettingGetter<JsonData, ItemData>.GetAll().Values.Select(c => c);
                persons = persons.Where(c => filter(c));
                persons = persons.OrderByDescending(c => order(c));
                List<ItemData> itemData = new List<ItemData>();
                foreach (var person in persons)
                {
                    itemData.Add(person);
                }

                return itemData;
            }
            else
            {
                var persons = ISettingGetter<JsonData, ItemData>.GetAll().Values.Select(c => c);
                persons = persons.Where(c => filter(c));
                persons = persons.OrderBy(c => order(c));
                List<ItemData> itemData = new List<ItemData>();
                foreach (var person in persons)
                {
                    itemData.Add(person);
                }

                return itemData;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Overload of FindTrn for owned items, chosen by the key/value pair type of the filter.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, TrnItem>> FindTrn(Func<KeyValuePair<string, TrnItem>, bool> filter, Func<KeyValuePair<string, TrnItem>, object> order, bool isDescending = true)
    {
        filter = filter ?? ((f) => true);
        order = order ?? ((f) => f.Value.index);
        if (ISettingGetter<JsonData_TrnItem, TrnItem>.GetAll().Where((c) => filter(c)).Count() > 0)
        {
            if (isDescending)
            {
                // Lazy query; GetAll, filter and sort run again on every enumeration.
                var items = ISettingGetter<JsonData_TrnItem, TrnItem>.GetAll().Where(c => filter(c)).OrderByDescending(c => order(c)).Select(c => c);

                return items;
            }
            else
            {
                var items = ISettingGetter<JsonData_TrnItem, TrnItem>.GetAll().Where(c => filter(c)).OrderBy(c => order(c)).Select(c => c);

                return items;
            }
        }
        else
        {
            // Null when no owned item passes the filter.
            return null;
        }
    }

    #endregion

    #region アイテムライブラリ関連
    /// <summary>
    /// trn_libraryのリストを作る
    /// </summary>
    private static List<TrnItemLibrary> FindTrnItemLib()
    {
        // A null dictionary from GetAll gives an empty list.
        Dictionary<string, TrnItemLibrary> dict = ISettingGetter<JsonData_TrnItemLibrary, TrnItemLibrary>.GetAll();
        if (dict != null)
        {
            return new List<TrnItemLibrary>(dict.Values);
        }
        else
        {
            return new List<TrnItemLibrary>();
        }
    }
    #endregion

    #region begin ILoadStreamUserImpl component implements

    /// <summary>
    /// Returns the lazily built collection through the interface the base class expects.
    /// </summary>
    protected override ILoadStreamUserCollection<MonsterManager> getLSUserCollectionClass()
    {
        return collection as ILoadStreamUserCollection<MonsterManager>;
    }

    /// <summary>
    /// Creates the collection on first read and binds it to the GameObject of the instance that
    /// getInstance returns; later reads return the same object.
    /// </summary>
    private object collection
    {
        get
        {
            if (_collection == null)
            {
                _collection = new LSUser_MonsterManager<MonsterManager>
                {
                    gameObject = getInstance().gameObject,
                };
            }
            return _collection;
        }
    }
    /// <summary>
    /// Replaces every component type in ReloadList, destroying any existing one and then adding a
    /// fresh one so that its load starts over.
    /// </summary>
    protected void _Reload()
    {
        Debug.Log("BackGroundFrame.getInstance().laststate? {0}", BackGroundFrame.getInstance().laststate);
        Debug.LogWarning("call MonsterManager.Reload...");
        LSUser_MonsterManager<MonsterManager> col = collection as LSUser_MonsterManager<MonsterManager>;
        foreach (Type t in col.ReloadList)
        {
            // Types not yet present are simply added.
            Component cmp = col.gameObject.GetComponent(t);
            if (cmp != null)
                Destroy(cmp);
            col.gameObject.AddComponent(t);
        }
    }
    public static void Reload()
    {
        getInstance()._Reload();
    }

    /// <summary>
    /// Same replace cycle as _Reload, limited to the types in ReloadUnitList.
    /// </summary>
    protected void _ReloadUnit()
    {
        Debug.Log("BackGroundFrame.getInstance().laststate? {0}", BackGroundFrame.getInstance().laststate);
        Debug.LogWarning("call MonsterManager.ReloadUnit...");
        LSUser_MonsterManager<MonsterManager> col = collection as LSUser_MonsterManager<MonsterManager>;
        foreach (Type t in col.ReloadUnitList)
        {
            Component cmp = col.gameObject.GetComponent(t);
            if (cmp != null)
                Destroy(cmp);
            col.gameObject.AddComponent(t);
        }
    }
    public static void ReloadUnit()
    {
        getInstance()._ReloadUnit();
    }

    /// <summary>
    /// Same replace cycle, limited to the types in ReloadEquipList.
    /// </summary>
    protected void _ReloadEquip()
    {
        Debug.Log("BackGroundFrame.getInstance().laststate? {0}", BackGroundFrame.getInstance().laststate);
        Debug.LogWarning("call MonsterManager.ReloadEquip...");
        LSUser_MonsterManager<MonsterManager> col = collection as LSUser_MonsterManager<MonsterManager>;
        foreach (Type t in col.ReloadEquipList)
        {
            Component cmp = col.gameObject.GetComponent(t);
            if (cmp != null)
                Destroy(cmp);
            col.gameObject.AddComponent(t);
        }
    }
    public static void ReloadEquip()
    {
        getInstance()._ReloadEquip();
    }

    /// <summary>
    /// Same replace cycle, limited to the types in ReloadItemList.
    /// </summary>
    protected void _ReloadItem()
    {
        Debug.Log("BackGroundFrame.getInstance().laststate? {0}", BackGroundFrame.getInstance().laststate);
        Debug.LogWarning("call MonsterManager.ReloadItem...");
        LSUser_MonsterManager<MonsterManager> col = collection as LSUser_MonsterManager<MonsterManager>;
        foreach (Type t in col.ReloadItemList)
        {
            Component cmp = col.gameObject.GetComponent(t);
            if (cmp != null)
                Destroy(cmp);
            col.gameObject.AddComponent(t);
        }
    }
    public static void ReloadItem()
    {
        getInstance()._ReloadItem();
    }

    /// <summary>
    /// Reports finished only when every present component from List() says it is loaded; it stops
    /// at the first one still loading.
    /// </summary>
    protected bool _isProgressFinish()
    {
        LSUser_MonsterManager<MonsterManager> col = collection as LSUser_MonsterManager<MonsterManager>;
        foreach (Type t in col.List())
        {
            Component cmp = col.gameObject.GetComponent(t);
            // An absent component is treated as done, so types never added do not hold up
            // progress.
            if (cmp == null)
                continue;

            if (!(cmp as ILoadStreamUser).isLoaded())
                    return false;
        }
        return true;
    }

    /// <summary>
    /// Static entry point that polls the instance returned by getInstance; call it after a Reload
    /// to learn when loading has completed.
    /// </summary>
    public static bool isProgressFinish()
    {
        return getInstance()._isProgressFinish();
    }
    #endregion
}
