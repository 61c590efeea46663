using System;
using System.Collections.Generic;

/// <summary>
/// ソーシャル連動ログ (API SocialLinkage): sends what was linked (social_type, 0 = the review page)
/// and when (create_date, Unix seconds UTC); the answer lists the rewards it gave.
/// </summary>
public class LoadJsons_SocialLinkage : ILoadJsonUserNlib<JsonData_SocialLinkage, SocialLinkage>
{
	public int social_type;
	public long create_date;

	public override string getMyApiName(){ return ApiTarget.Name.SocialLinkage.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("social_type", social_type);
		param.Add("create_date", create_date);
		return param;
	}

	/// <summary>Seconds from 1970-01-01 00:00 UTC to time (taken as UTC).</summary>
	public static long GetUnixTimeStamp(DateTime time)
	{
		return (long)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
}
