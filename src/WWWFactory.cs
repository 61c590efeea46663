/// <summary>
/// What kind of stream a WWW request fetches (for the debug filter of streamed loads).
/// </summary>
public class WWWFactory
{
	public LoaderSetting.pathType streamtype;

	public WWWFactory(LoaderSetting.pathType type)
	{
		streamtype = type;
	}
}
