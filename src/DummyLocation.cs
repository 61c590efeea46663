/// <summary>
/// どこからもロードされない、データ読み込みをしないロケーションエンティティ。背景ロケーションが変える状態を判定するのに使用する。
/// </summary>
public class DummyLocation : LocationDefault<DummyLocation>
{
	// 何もしない.
	public override string AutoComponentName (){ return null; }
}
