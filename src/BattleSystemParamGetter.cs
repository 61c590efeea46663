/// <summary>The BattleSystemParam table; all lookup comes from the generic base.</summary>
public class BattleSystemParamGetter : ISettingGetter<BattleSystemParam>
{
}
