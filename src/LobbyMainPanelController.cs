using UnityEngine;

/// <summary>
/// Main panel of the lobby, in which the screens are shown. tween_movetime holds the durations of
/// its move tweens; a nested screen change waits the first of them before switching again.
/// </summary>
public class LobbyMainPanelController : UIControllBase
{
	public static float[] tween_movetime = new float[] { 0.3f };

	protected override void startControll()
	{
		UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
		if (tweens.Length > 0)
		{
			tween_movetime = System.Array.ConvertAll(tweens, c => c.duration);
		}
	}
}
