/*
 * Queues the gasha tutorial on Start when the tutorial step is at least 3, gasha is unread and
 * category 94 is not already set. It sets category 94, part 1 and the INIT state.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/Gasha")]
public class Lobby_Gasha : Lobby_Basic<Lobby_Gasha>
{
	private void Start()
	{
		if (Account.getTutorial.Step >= 3 && !Account.isReaded(Define.eTutorialID.gasha) && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 94)
		{
			SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 94;
			SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
			Account.setState(Define.eTutorialID.gasha, Define.eTutorialState.INIT, null);
		}
	}
}
