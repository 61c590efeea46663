/// <summary>Loads the ConditionList table of the quest.</summary>
public class LoadJsons_ConditionList : ILoadJsonUserDefault<ConditionList>
{
}
