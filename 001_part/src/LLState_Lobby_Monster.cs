using System;

/// <summary>
/// Monster menu of the lobby footer; team edit, strengthening, evolution, sale, card box, library
/// and arousal open inside it.
/// </summary>
public class LLState_Lobby_Monster : LLState_Lobby_Base<Lobby_Monster>
{
	ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_MonsterHensei(),
		new LLState_Lobby_MonsterKyouka(),
		new LLState_Lobby_MonsterShinka(),
		new LLState_Lobby_MonsterSale(),
		new LLState_Lobby_MonsterCardBox(),
		new LLState_Lobby_MonsterZukan(),
		new LLState_Lobby_MonsterArousal(),
	};

	public LLState_Lobby_Monster(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override ILocationLoaderOnState[] subStateArray() { return states; }
	public override void changeSubState(Type t) { changeLobbyState(t); }

	/// <summary>
	/// A sub-screen not yet loaded is added when it is the target; the target is shown and the
	/// other shown sub-screens are hidden. A type that is none of them hides them all.
	/// </summary>
	public void changeLobbyState(Type t)
	{
		foreach (var state in states)
		{
			if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(state.GetType()) == null && state.GetType() == t)
			{
				BackGroundFrame.additive_state = state;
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

	/// <summary>
	/// Back only sets onBackKey; the monster menu returns home when it sees it.
	/// </summary>
	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
