/// <summary>
/// Default playing setting of one audio channel.
/// </summary>
public class AudioSetting
{
	public enum Channel
	{
		BGM,
		SE,
		JINGLE,
		VOICE,
	}

	public bool loop { get; set; }
}
