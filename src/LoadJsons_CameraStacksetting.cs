/*
 * Loads CameraStacksetting under the fixed API name CameraStackSetting, whose casing differs from
 * the class name.
 */
using LitJson;

public class LoadJsons_CameraStacksetting : ILoadJsonUserDefault<CameraStacksetting>
{
    #region implemented abstract members of ILoadJsonUserDefault
    public override string getMyApiName ()
    {
        return "CameraStackSetting";
    }
    #endregion

}
