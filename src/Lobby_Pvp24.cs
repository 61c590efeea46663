/*
 * Queues the pvp24 tutorial on Start when the tutorial step is at least 3, pvp24 is unread and
 * category 96 is not already set. It sets category 96, part 1 and the INIT state. Its
 * AutoComponentPostAction override only calls the base.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/Pvp24")]
public class Lobby_Pvp24 : Lobby_Basic<Lobby_Pvp24>
{
	private void Start()
	{
		if (Account.getTutorial.Step >= 3 && !Account.isReaded(Define.eTutorialID.pvp24) && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 96)
		{
			SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 96;
			SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
			Account.setState(Define.eTutorialID.pvp24, Define.eTutorialState.INIT, null);
		}
	}
	public override void AutoComponentPostAction()
	{
		base.AutoComponentPostAction();
	}
}
