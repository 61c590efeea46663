/// <summary>
/// Loader binding Labelingsetting records to ILoadJsonUserDefault with no added members.
/// </summary>
public class LoadJsons_Labelingsetting : ILoadJsonUserDefault<Labelingsetting>
{
}
