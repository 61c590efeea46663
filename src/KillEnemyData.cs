/// <summary>
/// Holds a name, a money amount, a treasure kind and a wave number as plain get/set properties,
/// with no validation or side effects.
/// </summary>
public class KillEnemyData
{
    private string mName = string.Empty;
    private int mMoney = 0;
    /// <summary>
    /// Starts as NONE, so a new instance reports no treasure until one is assigned.
    /// </summary>
    private ChrDefine.eTreasure mTreasureKind = ChrDefine.eTreasure.NONE;
    private int mDeadWave = 0;

    public KillEnemyData()
    {
    }

    public string Name
    {
        get { return mName; }
        set { mName = value; }
    }

    public int Money
    {
        get { return mMoney; }
        set { mMoney = value; }
    }

    public ChrDefine.eTreasure TreasureKind
    {
        get { return mTreasureKind; }
        set { mTreasureKind = value; }
    }

    public int DeadWave
    {
        get { return mDeadWave; }
        set { mDeadWave = value; }
    }
}
