/// <summary>
/// Setting record pairing a camera target string with a camera style string.
/// </summary>
public class CameraStackData : ISetting
{
	public string camera_target { get; set; }

	public string camera_style { get; set; }
}
