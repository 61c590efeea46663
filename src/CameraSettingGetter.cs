/// <summary>
/// Typed settings getter for CameraSetting records, adding nothing to its ISettingGetter base.
/// </summary>
public class CameraSettingGetter : ISettingGetter<CameraSetting>
{
}
