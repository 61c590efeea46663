using System;
using System.Linq;

/// <summary>
/// Gacha screen of the lobby footer. webviewVisible tells whether the gacha's web page is shown.
/// The draw's result screen opens inside it.
/// </summary>
public class LLState_Lobby_Gasha : LLState_Lobby_Base<Lobby_Gasha>
{
	ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_GachaResult(null),
	};

	public bool webviewVisible = false;

	public LLState_Lobby_Gasha(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override ILocationLoaderOnState[] subStateArray() { return states; }
	public override void changeSubState(Type t) { changeLobbyState(t); }

	/// <summary>
	/// The gacha handler queues the result screen with its draw just before it switches to it, so
	/// the instance already added or queued is the one shown; only when there is none is this
	/// state's own added. The other shown sub-screens are hidden.
	/// </summary>
	public void changeLobbyState(Type t)
	{
		foreach (var entry in states)
		{
			ILocationLoaderOnState state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(entry.GetType())
				?? BackGroundFrame.additive_state_list.FirstOrDefault(c => c.GetType() == entry.GetType());
			if (state == null && entry.GetType() == t)
			{
				BackGroundFrame.additive_state = state = entry;
			}
			if (state == null)
			{
				continue;
			}
			if (state.GetType() == t)
			{
				state.callActive();
			}
			else if (state.isActive())
			{
				state.callNonActive();
			}
		}
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
