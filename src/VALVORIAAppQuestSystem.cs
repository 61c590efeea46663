/*
 * Adds the battle runtime systems to the spawned quest object after the base post-action: battle,
 * camera, player input, effects, post-processing, battle info and tap events. Each is added as a
 * component on one object.
 */
using UnityEngine;

public class VALVORIAAppQuestSystem : VALVORIADefault
{

	public VALVORIAAppQuestSystem()
	{
	}

	public override void preAction()
	{
		base.preAction();
	}

	public override void PostAction()
	{
		base.PostAction();
		Debug.Log("VALVORIAAppQuestSystem: システム追加");
		this.newpref.AddComponent<BattleSystem>();
		this.newpref.AddComponent<BattleCameraSystem>();
		this.newpref.AddComponent<PlInputSystem>();
		this.newpref.AddComponent<EffectControlSystem>();
		this.newpref.AddComponent<ChrPostProcessSystem>();
		this.newpref.AddComponent<BattleInfoManager>();
		this.newpref.AddComponent<TapEventController>();
	}
}
