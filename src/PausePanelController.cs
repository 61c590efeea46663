/*
 * A singleton pause dialog that starts hidden and shows or hides itself with a tween coroutine.
 * The coroutine runs on the BackGroundFrame entity rather than on this object. Awake stores the
 * instance and OnDestroy clears it, so setActive does nothing before Awake or after destruction.
 * GetSetting builds each tween from one index into five parallel static arrays.
 */
using UnityEngine;
using System.Collections;
using SGFGame;

public class PausePanelController : DialogController {
	private static PausePanelController instance;
	
	public static PausePanelController getInstance()
	{
		return instance;
	}
	
	private void Awake(){
		instance = this;
	}
	
	private void Start()
	{
		hidden();
	}
	public override void OnDestroy()
	{
		instance = null;
		base.OnDestroy();
	}
	
	public void hidden()
	{
		NGUIUtil_TweenController.Begin(instance.Hidden(), string.Empty);
	}
	
	public void setActive(bool bl)
	{
		if(instance == null)
		{
			return;
		}
		// The object is switched on even when hiding so the closing tween can be seen. Play
		// switches it off again afterwards when bl is false.
		instance.gameObject.SetActive(true);
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(instance.Play(bl? instance.Enable():instance.Disable(), bl));
	}
	
	public static new float[] tween_movetime = new float[]{0.2f, 0.2f,};
	public static new float[] tween_alpha = new float[]{1.0f, 1.0f};
	/// <summary>
	/// The second entry squashes Y to 0, so that tween collapses the panel vertically.
	/// </summary>
	public static new Vector3[] tween_scale = new Vector3[]{Vector3.one, new Vector3(1.0f, 0.0f, 1.0f)};
	public static new Vector3[] pos = new Vector3[]{Vector3.zero, Vector3.zero};
	public static new iTween.EaseType[] tween_type = new iTween.EaseType[]{iTween.EaseType.easeInOutQuart, iTween.EaseType.easeInOutQuart};
	protected override IEnumerator Play(NGUIUtil_TweenController.Setting setting, bool tomasking = false)
	{
		// The root panel is made non-static while the tween moves it, and made static again once
		// the wait ends.
		LPDNGUI.UIPanelStatic(LoadUri.getRootTransform(setting.target.transform).gameObject, false);
		setting.target.SetActive(true);
		NGUIUtil_TweenController.Begin(setting, string.Empty);
		// Waits one and a half times the tween duration, for example 0.2 s becomes 0.3 s. This
		// gives the tween time to finish before the panel is made static or switched off.
		yield return new WaitForSeconds(setting.time*1.5f);
		LPDNGUI.UIPanelStatic(LoadUri.getRootTransform(setting.target.transform).gameObject, true);
		if(!tomasking)
		{
			setting.target.SetActive(false);
		}
	}
	
	/// <summary>
	/// index selects the same slot from every parallel array, so only 0 and 1 are valid.
	/// </summary>
	protected override DialogController.DialogSetting GetSetting (int index)
	{
		return new DialogController.DialogSetting
		{
			target = this.gameObject,
			tween_movetime = PausePanelController.tween_movetime[index],
			tween_scale = PausePanelController.tween_scale[index],
			tween_alpha = PausePanelController.tween_alpha[index],
			pos = PausePanelController.pos[index],
			tween_type = PausePanelController.tween_type[index]
		};
	}
}
