using System;
using UnityEngine;

/// <summary>
/// The daily login bonus, shown over the lobby after login: first gets today's sheet from the
/// server (GetLoginBonus, which stamps the day: the sheet's parts read it as they are built), then
/// shows the location LoginBonus when the day was stamped; closing it goes on to the event bonus
/// (LLState_LoginEventBonus).
/// </summary>
public class LLState_LoginBonus : LLState_Base<LoginBonus>
{
	public override void Execute()
	{
		BackGroundFrame frame = LocationEntityBase<BackGroundFrame>.getInstance();
		LoadJsons_GetLoginBonus loader = frame.gameObject.AddComponent<LoadJsons_GetLoginBonus>();
		QueboxCollection.createQueboxAndAddQue(GetHashCode() + ".GetLoginBonus", () => loader.isLoaded(), () => {
			LoginBonusSeet seet = LoadJsons_GetLoginBonus.GetSeet(loader);
			if (seet != null && seet.normalFlag) {
				// Today's prize is in: the header shows the new balances.
				OwnerProfileManager.Reload();
				base.Execute();
			} else {
				Close_Bonus();
			}
		});
	}

	/// <summary>Closes the sheet that is up: the daily one goes on to the event one.</summary>
	public static void Close_Bonus()
	{
		BackGroundFrame frame = LocationEntityBase<BackGroundFrame>.getInstance();
		LLState_LoginEventBonus ev = frame.getAdditionStateInstance<LLState_LoginEventBonus>();
		if (ev != null) {
			LocationEntityBase<BackGroundFrame>.RemoveLocation(ev);
			return;
		}
		LLState_LoginBonus daily = frame.getAdditionStateInstance<LLState_LoginBonus>();
		if (daily != null) {
			LocationEntityBase<BackGroundFrame>.RemoveLocation(daily);
			BackGroundFrame.additive_state = new LLState_LoginEventBonus();
		}
	}

	public override void OnBackButton()
	{
		Close_Bonus();
	}
}

/// <summary>
/// The event login bonus (API GetEventLoginBonus, location LoginEventBonus): shown when the event's
/// sheet was stamped today, else closed at once.
/// </summary>
public class LLState_LoginEventBonus : LLState_Base<LoginEventBonus>
{
	public override void Execute()
	{
		BackGroundFrame frame = LocationEntityBase<BackGroundFrame>.getInstance();
		LoadJsons_GetEventLoginBonus loader = frame.gameObject.AddComponent<LoadJsons_GetEventLoginBonus>();
		QueboxCollection.createQueboxAndAddQue(GetHashCode() + ".GetEventLoginBonus", () => loader.isLoaded(), () => {
			LoginBonusSeet seet = LoadJsons_GetLoginBonus.GetSeet(loader);
			if (seet != null && seet.normalFlag && seet.bonus_prize_list != null && seet.bonus_prize_list.Length > 0) {
				OwnerProfileManager.Reload();
				base.Execute();
			} else {
				LLState_LoginBonus.Close_Bonus();
			}
		});
	}

	public override void OnBackButton()
	{
		LLState_LoginBonus.Close_Bonus();
	}
}
