/*
 * Handles the lobby's monster menu. Each button acts only when no other window is open: it plays
 * the accept sound and either switches to the matching monster state or assigns a help state as
 * the additive state. Going back plays the cancel sound, clears
 * NaviCharacterController.CharaLoadCancel and returns the home state type.
 */
using System;
using UnityEngine;

#pragma warning disable 0108
#pragma warning disable 0219
#pragma warning disable 0414

/// <summary>
/// ロビー用ステート入力基底クラス アイドル.
/// </summary>
class APEvent_Lobby_Monster : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// The sound and the flag reset happen each time this back target is requested, before the home
	/// state type is returned.
	/// </summary>
	protected override Type backState() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		NaviCharacterController.CharaLoadCancel = false;

		return typeof(LLState_Lobby_Home);
	}

	void Event_Select_Hensei()
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			changeState(typeof(LLState_Lobby_MonsterHensei));
		}
	}

	void Event_Select_Kyouka()
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			changeState(typeof(LLState_Lobby_MonsterKyouka));
		}
	}

	void Event_Select_Shinka()
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			changeState(typeof(LLState_Lobby_MonsterShinka));
		}
	}

	void Event_Select_Sale()
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			changeState(typeof(LLState_Lobby_MonsterSale));
		}
	}
	
	void Event_Select_CardBox()
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			changeState(typeof(LLState_Lobby_MonsterCardBox));
		}
	}
	
	void Event_Select_Zukan()
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			changeState(typeof(LLState_Lobby_MonsterZukan));
		}
	}

	void Event_Select_Arousal()
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			changeState(typeof(LLState_Lobby_MonsterArousal));
		}
	}

	void Select_MonsterAwakening()
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			// The help screens are assigned as additive states and do not call changeState.
			BackGroundFrame.additive_state = new LLState_Lobby_KyoukaHelp();
		}
	}

	void Select_MonsterShinka()
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			BackGroundFrame.additive_state = new LLState_Lobby_ShinkaHelp();
		}
	}


}
