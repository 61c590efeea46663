/// <summary>
/// Loader of a story sequence's texts (Message_jaAdv): StreamingAssets AdvText/Txt_&lt;category&gt;.xml,
/// the config key being that file.
/// </summary>
public class LoadXmls_VSequenceMessages : ILoadXmlUser
{
	public static LoaderSetting.pathType mytype = LoaderSetting.pathType.VSequenceMessage;

	protected override string getUrl()
	{
		return LoaderSetting_Method.getUrl_OfFile(filename);
	}
}
