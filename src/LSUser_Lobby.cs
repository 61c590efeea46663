using System;

/// <summary>
/// Loader list of the lobby shell: the quest states and the home banners.
/// </summary>
public class LSUser_Lobby<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_QuestListTrn),
			typeof(LoadJsons_GetBannerList),
		};
	}
}
