using UnityEngine;

/// <summary>
/// Handler of the tutorial's location: the name entry's OK, a character's pick and the pick's
/// confirm (yes/no), each handed to its dialog.
/// </summary>
public class APEvent_Tutorial : AttachPrefabEvent_Base
{
	protected void Event_Select_NameOK()
	{
		DecideNameDialogController.getInstance().PushOKButton();
	}

	protected void Event_Select_Chara(VALVORIASendMessageTelegram telegram)
	{
		CharacterSelectDialogController.getInstance().OnSelect(telegram);
	}

	protected void Event_Select_CharaYes()
	{
		DecideCharacterDialogController.getInstance().PushYesButton();
	}

	protected void Event_Select_CharaNo()
	{
		DecideCharacterDialogController.getInstance().PushNoButton();
	}
}
