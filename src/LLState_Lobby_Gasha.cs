/// <summary>
/// Gacha screen of the lobby footer. webviewVisible tells whether the gacha's web page is shown: it is when the
/// screen opens, a draw hides it under its result and closing the result shows it again.
/// The draw's result screen opens inside it: the gacha handler queues it with its draw just before
/// it switches to it, and changeSubState shows that instance.
/// </summary>
public class LLState_Lobby_Gasha : LLState_Lobby_Base<Lobby_Gasha>
{
	ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_GachaResult(null),
	};

	public bool webviewVisible = true;

	public LLState_Lobby_Gasha(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override ILocationLoaderOnState[] subStateArray() { return states; }

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
