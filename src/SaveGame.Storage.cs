/*
 * Saves and loads typed objects per save key. SaveGame serializes an object to XML, encrypts those
 * bytes in an EncryptBrinenex envelope, serializes the envelope to XML again, and writes it to a
 * file named from hashes of the key and type name. Each SaveGame keeps a per-type cache filled by
 * Store and Read. SaveGameList keeps a JSON-encoded list of T in one save of type TJson, and
 * LogSerializerText is the append-only text store that AppLogger writes through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;
using System.Linq;

public class SaveGame {
    private static readonly string SAVE_PATH_FORMAT = "{0}/{1}";
    private static readonly string DATA_PATH_FORMAT = "{0}/{1}/{2}.{3}.xml";

    ISaveSerializer                     serializer  = new SaveSerializerXML();
    Dictionary<Type, System.Object>     cache       = new Dictionary<Type, object>();


    public SaveGame(string _save_key_name, string _version = null)
    {
        save_key_name = _save_key_name;
        // The folder is a hash of 'v{version}_' plus the type name, so a null version gives
        // 'v_SaveGame' and another version uses a separate folder; the save key is not part of it,
        // so all keys of one version share the folder.
        directory = LoaderSetting_Method.getHash(getVersionString(_version) + GetType().ToString());
    }
    
    private static string getVersionString(string name)
    {
        return System.String.Format("v{0}_", name);
    }

    string ByteToString(byte[] characters)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetString(characters);
    }
    byte[] StringToByte(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetBytes(pXmlString);
    }



    #region property
    public string save_key_name { get; set; }
    public string directory { get; set; }
    #endregion

    #region public
    /// <summary>
    /// The path is persistentDataPath/folder/hash(filename).hash(type name).xml, one file per key
    /// and type.
    /// </summary>
    private string getPath(string filename, Type tp)
    {
        return string.Format(DATA_PATH_FORMAT,
            Application.persistentDataPath,
            directory,
            LoaderSetting_Method.getHash(filename),
            LoaderSetting_Method.getHash(tp.ToString()));
    }
    /// <summary>
    /// Serialization and the file write run under the serializer lock. The cache then holds the
    /// caller's own object, so changes made to it afterwards are returned by Read without another
    /// Store.
    /// </summary>
    public void Store<T>(T myData) where T : class
    {
        // Serialize と セーブ
        lock (serializer)
        {
            var bytes = serializer.Serialize<T>(myData);
            // 暗号化
            EncryptBrinenex enc = new EncryptBrinenex();
            enc.enc_key    = save_key_name;
            enc.data       = enc.encode(bytes);

            // The envelope holding the encrypted bytes is serialized again and written as UTF-8
            // text, replacing any previous file.
            bytes = serializer.Serialize<EncryptBrinenex>(enc);
            serializer.createSaveData(getPath(save_key_name, typeof(T)), ByteToString(bytes));
        }

        // キャッシュに保存
        cache[typeof(T)] = myData;
    }

    /// <summary>
    /// Reads the save of type T (from the cache once read or stored). Returns null when there is
    /// none. A file that cannot be decrypted or parsed is reported as BROKEN_SAVE and deleted, and
    /// null is returned, so the game goes on as without that save.
    /// </summary>
    public T Read<T>() where T : class
    {
        object cached;
        // A cached object is returned without reading the file, even if the file has changed or
        // been deleted since.
        if (cache.TryGetValue(typeof(T), out cached)) return cached as T;

        var path = getPath(save_key_name, typeof(T));
        string text;
        lock (serializer) text = serializer.readSaveData(path);
        // No file means no save: null is returned and nothing is logged.
        if (text == null) return null;

        T myData = null;
        try
        {
            var enc = serializer.Deserialize<EncryptBrinenex>(StringToByte(text));
            // Decoding uses this instance's key, whatever key the stored envelope carries.
            enc.enc_key = save_key_name;
            myData = serializer.Deserialize<T>(enc.decode(enc.data));
        }
        catch (Exception e)
        {
            myData = null;
            Debug.LogWarning("* SaveGame.Read broken save {0}\n{1}", path, e.Message);
        }
        // Also reached when deserialization yields null without throwing.
        if (myData == null)
        {
            AppLogger.Write(LoaderSetting.LoggerType.BROKEN_SAVE, typeof(T));
            lock (serializer) serializer.deleteSaveData(path);
            return null;
        }

        cache[typeof(T)] = myData;
        return myData;
    }

    public void Delete<T>() where T : class
    {
        var dir = getPath(save_key_name, typeof(T));
        var parent_dir = string.Format(SAVE_PATH_FORMAT,
            Application.persistentDataPath,
            directory);

        // The file delete is attempted only when the folder exists; the cache entry is dropped
        // either way.
        if (Directory.Exists(parent_dir))
        {
            lock (serializer)
                serializer.deleteSaveData(dir);
        }

        if (cache.ContainsKey(typeof(T))) cache.Remove(typeof(T));
    }

    public void DeleteAll()
    {
        var dir = string.Format(SAVE_PATH_FORMAT,
            Application.persistentDataPath,
            directory);

        Debug.LogWarning("* SaveGame.DeleteAll !\n{0}", dir);

        if (Directory.Exists(dir))
        {
            // Removes the whole folder, with every key's and type's files for this version, not
            // only this save key's.
            Directory.Delete(dir, true);
        }

        cache.Clear();
    }
    #endregion
}



//============================
//============================


public class EncryptBrinenex : ISaveEncrypt
{
    public string enc_key { get; set; }
    public byte[] data { get; set; }
    /// <summary>
    /// Both directions use enc_key, which must be set first; Store and Read set it to the save key.
    /// </summary>
    public byte[] encode(byte[] dec) { return BRINENEX_Encryption.Encryption(dec, enc_key); }
    public byte[] decode(byte[] enc) { return BRINENEX_Encryption.Decryption(enc, enc_key); }
}


//============================
//============================


public class SaveGameList<T, TJson> where T : new() where TJson : SaveJsonData, new()
{
    public List<T> list { get; set; }

    /// <summary>
    /// One static cache per closed T/TJson pair, shared by all callers.
    /// </summary>
    public static SaveGameList<T, TJson> cache;

    public static SaveGameList<T, TJson> read()
    {
        if (cache == null) {
            Debug.Log("<color=#ff0000>SaveGameList.read {0}/ {1}</color>", typeof(T), typeof(TJson));
            var json = LocationDefault<BackGroundFrame>.getSaveInstance().Read<TJson>();
            // With no save, the list starts empty.
            T[] tdata = (json != null) ? JsonMapper.ToObject<T[]>(json.json) : new T[] { };

            // Loaded once; later reads return the same object until Delete, so in-place changes
            // are seen by every caller but reach disk only through store.
            cache    = new SaveGameList<T, TJson>() { list = tdata.ToList() };
        }
        return cache;
    }

    public static void store(SaveGameList<T, TJson> saveHundle)
    {
        Debug.Log("<color=#ff0000>SaveGameList.store {0}/ {1}</color>", typeof(T), typeof(TJson));
        var savegame   = LocationDefault<BackGroundFrame>.getSaveInstance();
        var saveobject = new TJson();
        // The list is written as a JSON array inside a TJson, saved through the BackGroundFrame
        // save instance.
        saveobject.json = JsonMapper.ToJson(saveHundle.list.ToArray());
        savegame.Store(saveobject);

        // キャッシュにも入れておく
        cache = saveHundle;
    }

    public static void Delete()
    {
        LocationDefault<BackGroundFrame>.getSaveInstance().Delete<TJson>();
        // Clearing the cache makes the next read go to disk, where it finds no save and returns an
        // empty list.
        cache = null;
    }
}

public class SaveJsonData : ISavedata
{
    public string json { get; set; }
}


//============================
//============================


public class LogSerializerText : ISaveSerializer
{
    #region ISaveSerializer implementation
    /// <summary>
    /// This text store has no object serialization; both methods return null.
    /// </summary>
    public byte[] Serialize<T>(T data) where T : class { return null; }
    public T Deserialize<T>(byte[] encryptbytes) where T : class { return null; }
    #endregion

    #region IFileByte implement
    /// <summary>
    /// Appends to the file and creates it if missing, so entries accumulate until deleteSaveData.
    /// </summary>
    public void createSaveData(string path, string log) { File.AppendAllText(path, log); }
    /// <summary>
    /// Unlike SaveSerializerXML, reading throws when the file is missing.
    /// </summary>
    public string readSaveData(string path) { return File.ReadAllText(path); }
    public byte[] readBytes(string path) { return File.ReadAllBytes(path); }
    public void deleteSaveData(string path)
    {
        var info = new FileInfo(path);
        if (info.Exists) info.Delete();
    }
    #endregion
}
