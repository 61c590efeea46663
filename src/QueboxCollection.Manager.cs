/// <summary>
/// Que manager.
/// 
/// フレーム毎、変数指定によるキューの制御を行う
/// </summary>

using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Named queues driven by Invoke. New boxes wait in quebox_union and removal requests wait in
/// remove_names; both are applied only at the end of _Invoke, so the active dictionary is not
/// changed while it is being enumerated.
/// </summary>
public class QueboxCollection : Singleton<QueboxCollection>
{
    /// <summary>
    /// Names marked by clearQuebox; the bool is only a marker, and marking the same name twice
    /// keeps one entry.
    /// </summary>
    private Dictionary<string, bool> remove_names     = new Dictionary<string, bool>();
    private Dictionary<string, Quebox> quebox         = new Dictionary<string, Quebox>();
    /// <summary>
    /// Boxes created since the last Invoke; they start running only after being moved into quebox
    /// at the end of the next Invoke.
    /// </summary>
    private Dictionary<string, Quebox> quebox_union   = new Dictionary<string, Quebox>();

    public QueboxCollection() { quebox.Clear(); }

    #region Instantiate
    /// <summary>
    /// コンテナのインスタンス生成
    /// </summary>
    /// <param name="name">Name.</param>
    private Quebox Add(string name, Func<QueEntityStocker, bool> e) 
    {
        lock (quebox_union)
        {
            Quebox instance;
            // An existing box is returned as is; it keeps its original check and the e passed here
            // is ignored.
            if (quebox.ContainsKey(name))
            {
                instance = quebox[name];
            }
            else if (quebox_union.ContainsKey(name))
            {
                instance = quebox_union[name];
            }
            else
            {
                // A new box goes to the pending dictionary, so two Add calls with one name before
                // the next Invoke share this instance.
                instance = new Quebox(e).setName(name);
                quebox_union.Add(name, instance);
            }
            return instance;
        }
    }

    /// <summary>
    /// ラッパー指示処理の指定
    /// </summary>
    /// <param name="name">Name.</param>
    private Quebox Add(string name)   { return Add(name, (Func<QueEntityStocker, bool>)null); }


   
    /// <summary>
    /// コンテナの削除
    /// </summary>
    /// <param name="name">Name.</param>
    private bool Remove(string name)
    {
        // Only active boxes are removed; returning true in every case lets the All call in _Invoke
        // visit every marked name.
        if (quebox.ContainsKey(name)) { quebox.Remove(name); }
        return true;
    }
    #endregion

    /// <summary>
    /// コンテナの作成と、Queboxの追加
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="isFinish">Is finish.</param>
    public static int createQueboxAndAddQue(string name, Func<bool> isFinish, Action e)
    {
        // The box's check ignores the stocker and asks isFinish, so entries run once isFinish
        // returns true. Returns the entity's hash code, the key Quebox.Remove accepts.
        return createQuebox(name, q => isFinish()).Add(new QueEntity_Default(e));
    }

    public static Quebox createQuebox(string name, Func<QueEntityStocker, bool> e)
    {
        return Singleton<QueboxCollection>.GetInstance().Add(name, e);
    }

    /// <summary>
    /// コンテナの削除フラグを指定
    /// </summary>
    /// <param name="name">Name.</param>
    public static void clearQuebox(string name)
    {
        // Only marks the name; the box is dropped during the next Invoke, after the queues have
        // run.
        Singleton<QueboxCollection>.GetInstance().remove_names[name] = true;
    }

    /// <summary>
    /// スコープ外キュー直接指定
    /// </summary>
    /// <param name="que">Que.</param>
    /// <param name="time">Time.</param>
    public static void createAndAddQue(Action e, float time)
    {
        // Adds to the shared 'Time' box, due time seconds after the current Time.time.
        Que.Add(new QueEntity_Default(e), time);
    }

    /**
    * スコープ外キュー直接指定
    * 
    * @param instance_owner : キューの処理を行うインスタンスの指定
    * @param que : インヴォークした処理
    * @param isFinish : キューの処理の終了を取得
    */
	public static void createAndAddQue(System.Object owner, Action e, Func<QueEntityStocker, bool> isFinish)
    {
        // The box name is the owner's hash code, so calls for one owner share a box and the
        // isFinish given first.
        createQuebox(owner.GetHashCode().ToString(), isFinish).Add(new QueEntity_Default(e));
    }

    /// <summary>
    /// キュー処理を行う
    /// </summary>
    public static void Invoke() 
    {
        Singleton<QueboxCollection>.GetInstance()._Invoke();
    }

    private void _Invoke()
    {
        lock (quebox)
        {
            try
            {
                foreach (var keypair in quebox)
                {
                    // Each non-empty box runs at most one ready entry per call; see
                    // Quebox.InvokeAll.
                    if (keypair.Value.Count() > 0) { keypair.Value.InvokeAll(); }
                }
                foreach (var keypair in quebox)
                {
                    // Boxes left empty are marked for removal, including the shared Time,
                    // isLoading, isWaiting and isMasking boxes; their properties create a new one
                    // on next use.
                    if (keypair.Value.Count() <= 0) { clearQuebox(keypair.Key); }
                }
            }
            catch (Exception e)
            {
                // An entity that throws stops the pass for all later boxes, but the removal and
                // merge steps below still run.
                Debug.LogError("Exception! *****************\n count: {0}\n message: {1}", quebox.Count(), e);
            }

            // 削除指定ListをQueboxインスタンスから削除
            lock (remove_names)
            {
                if (remove_names.Count > 0)
                {
                    // All stops at the first false, which Remove never returns, so this acts as a
                    // loop over every marked name.
                    remove_names.All(c => Remove(c.Key));
                    remove_names.Clear();
                }
            }

            // 追加指定ListをQueboxインスタンスへ追加
            // 
            // -- dictionary の first を取得中に値を代入すると、
            // -- For each で列挙していません。というエラーになるため、
            // -- 最後にまとめてコンテナをキューへ登録する
            //
            lock (quebox_union)
            {
                if (quebox_union.Count > 0)
                {
                    foreach (var keypair in quebox_union)
                    {
                        // Merging last means a box created by an entity during this pass runs from
                        // the next Invoke on.
                        quebox.Add(keypair.Key, keypair.Value);
                    }
                    quebox_union.Clear();
                }
            }
        }
    }

    /// <summary>
    /// キュー Time
    /// </summary>
    /// <value>The current.</value>
    public static Quebox Que
    {
        get
        {
            // Returns the active box if present; otherwise Add returns the pending or a new box
            // with the default time check, so repeated reads before the next Invoke give one
            // instance.
            var index     = "Time";
            Quebox instance;
            if (!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(index))
            {
                instance = Singleton<QueboxCollection>.GetInstance().Add(index);
            }
            else
            {
                instance = Singleton<QueboxCollection>.GetInstance().quebox[index];
            }
            return instance;
        }
    }

    /// <summary>
    /// キュー IsLoading
    /// </summary>
    public static Quebox Que_isLoading
    {
        get
        {
            // Same lookup as Que under its own key; isWaiting and isMasking below follow the same
            // pattern.
            var index     = "isLoading";
            Quebox instance;
            if (!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(index))
            {
                instance = Singleton<QueboxCollection>.GetInstance().Add(index);
            }
            else 
            {
                instance = Singleton<QueboxCollection>.GetInstance().quebox[index];
            }
            return instance;
        }
    }

    /// <summary>
    /// キュー isWaiting
    /// </summary>
    public static Quebox Que_isWaiting
    {
        get
        {
            var index     = "isWaiting";
            Quebox instance;
            if (!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(index))
            {
                instance = Singleton<QueboxCollection>.GetInstance().Add(index);
            }
            else
            {
                instance = Singleton<QueboxCollection>.GetInstance().quebox[index];
            }
            return instance;
        }
    }

    public static Quebox Que_isMasking
    {
        get
        {
            var index     = "isMasking";
            Quebox instance;
            if (!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(index))
            {
                instance = Singleton<QueboxCollection>.GetInstance().Add(index);
            }
            else
            {
                instance = Singleton<QueboxCollection>.GetInstance().quebox[index];
            }
            return instance;
        }
    }
}
