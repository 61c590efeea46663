/// <summary>
/// Loader of the quest location: reads the quest's setting XML (Xml/Questsetting.xml unless a
/// file name is given) from the local contents.
/// </summary>
public class LoadXmls_Questsetting : ILoadXmlUser
{
	protected override string getUrl()
	{
		return LoaderSetting_Method.getUrl_OfFile(string.Format("Xml/{0}.xml", string.IsNullOrEmpty(filename) ? "Questsetting" : filename));
	}
}
