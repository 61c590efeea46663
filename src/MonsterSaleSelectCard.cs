/// <summary>
/// モンスター売却用カードのクラス
/// </summary>
public class MonsterSaleSelectCard : SelectCardBase
{
}
