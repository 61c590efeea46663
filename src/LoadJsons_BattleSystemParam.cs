/// <summary>Loads the BattleSystemParam table of the quest.</summary>
public class LoadJsons_BattleSystemParam : ILoadJsonUserDefault<BattleSystemParam>
{
}
