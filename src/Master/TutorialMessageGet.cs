namespace Master
{
	/// <summary>
	/// The tutorial messages (TutorialMessage rows) the tutorial window reads, keyed by message index.
	/// </summary>
	public class TutorialMessageGet : ISettingGetter<TutorialMessage>
	{
	}
}
