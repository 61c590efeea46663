/// <summary>
/// モンスター強化用カードのクラス
/// </summary>
public class MonsterStrengthSelectCard : SelectCardBase
{
}
