/*
 * Loads AudioClipsetting through ILoadJsonUserDefault with no overrides.
 */
using LitJson;

public class LoadJsons_AudioClipsetting : ILoadJsonUserDefault<AudioClipsetting>
{

    #region implemented abstract members of ILoadJSONs

    #endregion

}
