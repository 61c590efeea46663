/// <summary>
/// Loader for CameraSetting; getApiName simply returns the base class's API name unchanged.
/// </summary>
public class LoadJsons_Camerasetting : ILoadJsonUserDefault<CameraSetting>
{
	public override string getApiName()
	{
		return base.getApiName();
	}
}
