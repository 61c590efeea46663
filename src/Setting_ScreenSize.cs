/// <summary>
/// Screen size setting of the UI root.
/// </summary>
[System.Serializable]
public class Setting_ScreenSize
{
	public bool screen_fit_height = true;
	public bool screen_debuging;
	public UIRoot.Scaling screen_scalingStyle;
	public int screen_manualHeight = 1136;
	public int screen_manualWidth = 640;
}
