using UnityEngine;

/// <summary>
/// VS対戦前の情報表示画面のコントロールクラス
/// </summary>
public class VSInfoControl : SystemBase<VSInfoControl>
{
    // Use this for initialization
    void Awake ()
    {
    }

    /// <summary>
    /// 各項目を設定する
    /// </summary>
    public void SetUp()
    {

    }
}
