/*
 * GetCommon looks up the MstDefines entry keyed "0" via the JsonData-typed getter.
 */
using LitJson;

public class MstDefinesGetter : ISettingGetter<MstDefines>
{
	public static MstDefines GetCommon()
	{
		return ISettingGetter<JsonData, MstDefines>.table("0");
	}
}
