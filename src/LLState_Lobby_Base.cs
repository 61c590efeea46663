/// <summary>
/// A lobby screen state: its screen is shown at start only when startup_setactive is true, else
/// it waits for callActive. onBackKey tells the screen the back key was pressed.
/// </summary>
public class LLState_Lobby_Base<T> : LLState_Base<T> where T : class
{
	public bool onBackKey { get; set; }

	public LLState_Lobby_Base(bool startup_setactive = false)
	{
		setactive = startup_setactive;
	}
}
