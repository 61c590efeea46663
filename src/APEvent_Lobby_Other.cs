using System;

/// <summary>
/// Handler of the other menu: its entries open the profile, settings, serial code, social,
/// inquiry, name change and ID issue screens inside the menu, and the information pages (help,
/// FAQ, credits, fund settlement law, terms, specified commercial transactions) as windows over
/// it. Each selection is ignored while another window is open; a screen with an information message
/// (APEvent_Lobby_Home.InfomationMessage) shows it.
/// </summary>
class APEvent_Lobby_Other : APEvent_Lobby_ChildBase
{
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		NaviCharacterController.CharaLoadCancel = false;
		return typeof(LLState_Lobby_Home);
	}

	void Select(Type state)
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			changeState(state);
			APEvent_Lobby_Home.callInformationWindow(state);
		}
	}

	void Open(ILocationLoaderOnState window)
	{
		if (!APEvent_Lobby.IsOtherWindowActive())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			BackGroundFrame.additive_state = window;
		}
	}

	void Event_Select_Profile() { Select(typeof(LLState_Lobby_OtherProfile)); }
	void Event_Select_Settings() { Select(typeof(LLState_Lobby_OtherSettings)); }
	void Event_Select_Serial() { Select(typeof(LLState_Lobby_OtherSerial)); }
	void Event_Select_Social() { Select(typeof(LLState_Lobby_OtherSocial)); }
	void Event_Select_Inquiry() { Select(typeof(LLState_Lobby_OtherInquiry)); }
	void Event_Select_NameModify() { Select(typeof(LLState_Lobby_OtherNameModify)); }
	void Event_Select_Takeover() { Select(typeof(LLState_Lobby_OtherIdIssued)); }
	void Event_Select_AdvList() { Select(typeof(LLState_Lobby_OtherAdvList)); }

	void Event_Select_Help() { Open(new LLState_Lobby_OtherHelp()); }
	void Event_Select_Faq() { Open(new LLState_Lobby_OtherFaq()); }
	void Event_Select_Credit() { Open(new LLState_Lobby_OtherCredit()); }
	void Event_Select_Fund() { Open(new LLState_Lobby_OtherFund()); }
	void Event_Select_UserAgreement() { Open(new LLState_Lobby_OtherUserAgreement()); }
	void Event_Select_Specific() { Open(new LLState_Lobby_OtherSpecific()); }
}
