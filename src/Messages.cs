/*
 * Keeps one ILanguage table per name and formats localized strings from them. Tables are created
 * on demand as Message_ja, or registered ahead of time with setTable. get finds the table from the
 * transform's URI parent and fills the entry's placeholders with args.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

public class Messages : Singleton<Messages> {
	private static readonly string COMMON = "BackGroundFrame";
	Dictionary<string, ILanguage> message_tables = new Dictionary<string, ILanguage>();

    public Messages() 
    {
	}

    #region static
    /**
	* ローカライズ文字列の取得
	* 
	* @param index : 取得したい文字列のインデックス
	*/
    public static string get(Transform current_location_transform, string index, params object[] args)
    {
        // Only the lookup is guarded; a failed lookup yields '...', which passes through Format
        // unchanged.
        return String.Format(get_from_index_name(current_location_transform, index), args);
    }

    public static ILanguage table()
    {
        return table(COMMON);
    }

    public static ILanguage table(string name)
    {
        return Singleton<Messages>.GetInstance().getTable(name);
    }

    public static bool isLoaded(string name) 
    {
        // Asking about an unknown name creates and caches its table as a side effect.
        return Singleton<Messages>.GetInstance().getTable(name).isLoaded();
    }

    /**
	* ディクショナリからローカライズ文字列を返す
	*/
    private static string get_from_index_name(Transform current_location_transform, string name)
    {
        try
        {
            return table(LoadUri.getUriParent(current_location_transform)).get(name).Trim();
            
        }
        catch (Exception e)
        {
            Debug.LogError("Exception! *******************\n{0}", e);
            return "...";
        }
    }

    private static string get_from_frame_methodbase(Transform current_location_transform, MethodBase method)
    {
        return get_from_index_name(current_location_transform, setMessageIndexFormat(method));
    }

    private static string setMessageIndexFormat(MethodBase r)
    {
        // E.g. a method Open declared on class Menu gives the index 'Menu.Open'.
        return string.Format("{0}.{1}", r.DeclaringType.ToString(), r.Name);
    }

    /**
    * 言語テーブルを返す
    * 
    * @param file : 返したいメッセージファイル
    */
    private ILanguage getTable(string name)
    {
        // Missing tables are built as Message_ja and kept, so each name is constructed once until
        // Remove drops it.
        if (!message_tables.ContainsKey(name))
        {
            message_tables.Add(name, new Message_ja(name));
        }
        return message_tables[name];
    }

    /**
	* 言語テーブルを追加する
	* 
	* @param file : 言語ファイル
	* @param i : 言語設定用インスタンス
	*/
	public static void setTable(string name, ILanguage instance)
    {
		// The first table registered under a name wins; later calls with the same name are
		// ignored.
		if(!Singleton<Messages>.GetInstance().message_tables.ContainsKey(name))
		{
			Singleton<Messages>.GetInstance().message_tables.Add(name, instance);
        }
	}

    /// <summary>
    /// ローカライズテーブルの削除
    /// </summary>
    /// <param name="name">Name.</param>
    public static void Remove(string name) 
    {
        if (Singleton<Messages>.GetInstance().message_tables.ContainsKey(name))
        {
            // Destroy runs before the entry is dropped, so the table's loaded object goes too;
            // unknown names are ignored.
            Singleton<Messages>.GetInstance().message_tables[name].Destroy();
            Singleton<Messages>.GetInstance().message_tables.Remove(name);
        }
    }
    #endregion
}
