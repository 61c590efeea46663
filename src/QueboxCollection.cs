/*
 * Holds timed or conditional work items in Quebox containers keyed by the entity's hash code. Each
 * entry is wrapped in a QueEntityStocker with a time. Invoke runs the first entry that the box's
 * check accepts, by default one whose time has been reached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// バッチ毎処理実行クレスの配置
/// </summary>
public class QueEntityStocker
{
    public float time { get; set; }
    public IQueEntity que { get; set; }
}

/// <summary>
/// 処理クラス
/// オブジェクトごとに生成
/// </summary>
public class Quebox
{
    /// <summary>
    /// Seconds per frame at the target rate; e.g. 60 gives about 0.0167.
    /// </summary>
    private float      framerateinterval
        = (1.0f / LoaderSetting.instance.targetFrameRate) * 1.0f;

    private Func<QueEntityStocker, bool> check_method;

    private Dictionary<object, QueEntityStocker> quelist = new Dictionary<object, QueEntityStocker>();
    private string _setName { get; set; }


    public Quebox()                                     { construct(null); }
    public Quebox(Func<QueEntityStocker, bool> check)   { construct(check); }
    /// <summary>
    /// Without a check, an entry is ready once its time is at or before Time.time, so Add(q) with
    /// time 0 is ready at once.
    /// </summary>
    void construct(Func<QueEntityStocker, bool> check)  { check_method = check != null ? check : (QueEntityStocker q) => q.time <= Time.time; }

    public Quebox setName(string name) { _setName = name; return this; }
    /// <summary>
    /// With playing_timer the time is relative (Time.time + t); otherwise t is taken as an absolute
    /// Time.time value.
    /// </summary>
    public int Add(IQueEntity q, float t, bool playing_timer = true)     { return _Add(q, playing_timer ? Time.time + t : t); }
    public int Add(IQueEntity q)                        { return _Add(q, 0.0f); }
   
    private int _Add(IQueEntity q, float t) {
        // Keyed by hash code; adding an entity already in the box throws, because Dictionary.Add
        // rejects duplicate keys.
        quelist.Add(q.GetHashCode(), new QueEntityStocker(){ time = t, que = q });
        return   q.GetHashCode();
    }

    public void Remove(object key)
    {
        if (quelist.ContainsKey(key)) quelist.Remove(key);
    }

    public void Clear() { quelist.Clear(); }

    public int Count() { return quelist.Count; }

    public bool Invoke() 
    {
        var keypair = findActiveQue();
        if (keypair.Value != null)
        {
            // Removed before Execute, so the entity may add itself again from inside Execute.
            Remove(keypair.Key);
            keypair.Value.que.Execute();
            return true;
        }
        return false;
    }

    public bool InvokeAll()
    {
        // isFrameTime returns true in every case, so this runs at most one ready entry per call.
        if (isFrameTime()) { Invoke(); }
        return true;
    }

    private KeyValuePair<object, QueEntityStocker> findActiveQue()
    {
        var r = quelist.Where(c => check_method(c.Value));
        return r.Count() > 0 ? r.First() : new KeyValuePair<object, QueEntityStocker>();
    }

    public bool isFrameTime()
    {
        return true;
    }
}
