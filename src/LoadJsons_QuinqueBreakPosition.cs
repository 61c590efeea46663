/// <summary>Loads the QuinqueBreakPosition table of the quest.</summary>
public class LoadJsons_QuinqueBreakPosition : ILoadJsonUserDefault<QuinqueBreakPosition>
{
}
