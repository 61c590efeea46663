/*
 * Queues the pvp23 tutorial on Start when the tutorial step is at least 3, pvp23 is unread and
 * category 95 is not already set. It sets category 95, part 1 and the INIT state.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/Pvp")]
public class Lobby_Pvp : Lobby_Basic<Lobby_Pvp>
{
	private void Start()
	{
		if (Account.getTutorial.Step >= 3 && !Account.isReaded(Define.eTutorialID.pvp23) && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 95)
		{
			SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 95;
			SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
			Account.setState(Define.eTutorialID.pvp23, Define.eTutorialState.INIT, null);
		}
	}
}
