/// <summary>
/// 武器破壊・壁攻撃演出の位置(ISettingGetter の行、キーは設定名)
/// </summary>
public class QuinqueBreakPosition : ISetting
{
	public float positionX;
	public float positionY;
	public float positionZ;
}
