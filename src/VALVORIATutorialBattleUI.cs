using UnityEngine;

/// <summary>
/// Decorator of the tutorial's windows (location TutorialBattleUI): once its parts are made, the
/// highlight frame finds its parts and the message window starts hidden, its tap area closing it
/// (TutorialWindowController.TapEvent) and, in the opening menu tutorial, going on to its next part.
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
		if (tap != null) EventDelegate.Add((tap.GetComponent<UIButton>() ?? tap.gameObject.AddComponent<UIButton>()).onClick, () => {
			// The opening menu tutorial (category 7) moves on by itself only at its parts 4 and 6, which carry
			// their callbacks (LobbyTutorialSystem): its other parts go on to the next one when their window is tapped.
			int part = window.TutorialPartStep;
			bool next = window.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.MenuStart && part != 4 && part != 6;
			window.TapEvent();
			if (next) window.TutorialPartStep = part + 1;
		});
		window.InitSetting();
	}
}
