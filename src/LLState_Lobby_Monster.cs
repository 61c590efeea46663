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


	/// <summary>
	/// Back only sets onBackKey; the monster menu returns home when it sees it.
	/// </summary>
	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
