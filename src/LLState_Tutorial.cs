using System;

/// <summary>
/// The tutorial's first part (location Tutorial): name entry (DecideNameDialogController), then the
/// character is confirmed (DecideCharacterDialogController), InitGame is sent and the opening story
/// plays before the tutorial battle.
/// </summary>
public class LLState_Tutorial : LLState_Base<Tutorial>
{
	public override void Execute()
	{
		callback += () => {
			LocationEntityBase<Tutorial>.getInstance().OnLoaded += ready;
		};
		base.Execute();
	}

	/// <summary>
	/// The dialogs start as the name entry: the name field empty, the character select and its confirm hidden
	/// (the name's OK confirms character 100001 itself: DecideNameDialogController.DispResult).
	/// </summary>
	void ready()
	{
		DecideNameDialogController.getInstance().InitSetting();
		DecideCharacterDialogController.getInstance().InitSetting();
		CharacterSelectDialogController.getInstance().gameObject.SetActive(false);
	}
}
