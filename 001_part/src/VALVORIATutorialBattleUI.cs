using UnityEngine;

/// <summary>
/// Decorator of the tutorial's windows (location TutorialBattleUI): once its parts are made, the
/// highlight frame finds its parts and the message window starts hidden, its tap area closing it
/// (TutorialWindowController.TapEvent).
/// </summary>
public class VALVORIATutorialBattleUI : VALVORIADefault
{
	public VALVORIATutorialBattleUI() { }

	public override void PostAction()
	{
		base.PostAction();
		TutorialFrameController frame = newpref.GetComponent<TutorialFrameController>();
		if (frame != null) frame.InitSetting();
		TutorialWindowController window = newpref.GetComponent<TutorialWindowController>();
		if (window == null) return;
		Transform tap = newpref.transform.Find("Sprite");
		if (tap != null) EventDelegate.Add((tap.GetComponent<UIButton>() ?? tap.gameObject.AddComponent<UIButton>()).onClick, window.TapEvent);
		window.InitSetting();
	}
}
