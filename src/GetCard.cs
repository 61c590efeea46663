/// <summary>
/// The screen of a card got in a quest (a character, weapon or item, new to the player or not);
/// its OK button takes the screen away and runs the action the result screen gave.
/// </summary>
public class GetCard : LocationDefault<GetCard>
{
	public MstMonster mMonsterData;
	public WeaponData mWeaponData;
	public ItemData mItemData;
	public bool mNewFlag;
	public System.Action mPushOK;

	/// <summary>The OK button.</summary>
	public void Event_PushOK()
	{
		System.Action pushOK = mPushOK;
		mPushOK = null;
		if (state != null)
		{
			state.RemoveLocation();
		}
		if (pushOK != null)
		{
			pushOK();
		}
	}
}
