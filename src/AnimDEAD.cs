/*
 * Plays a character's death motion through a step machine advanced by Exec each frame. Step 0
 * picks the clip and plays it. For a main boss outside ghost mode it also starts the boss-death
 * demo camera, hides every other character, and queues a callback to show them again. Step 1
 * starts the colour fade-out once 1.2 seconds of animation have passed. Step 2 waits for the clip,
 * the camera wait and the fade to finish. Step 3 restores the HP circle, swaps in the treasure
 * model and requests KAMAE. CameraWaitTime carries the demo length from step 0 to step 2.
 */
using System;
using UnityEngine;

public class AnimDEAD : AnimBase
{
	private enum STEP
	{
		START,
		FADEOUT,
		DOWN,
		END
	}

	/// <summary>
	/// Length of the boss demo camera returned by PlayDemo, or 0 when no demo runs; step 2 will not
	/// finish before AnimTime reaches it.
	/// </summary>
	private float CameraWaitTime;

	/// <summary>
	/// Used both as the fade-out duration and as the minimum time spent in step 2.
	/// </summary>
	private readonly float FADE_TIME = 0.5f;

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.DEAD;
	}

	public override void Init()
	{
		base.Init();
		this.Owner.HandL(1);
		Utility.setFLAG(ref this.Owner.mAnmF, 131073u);
		this.Owner.MoveStop();
	}

	public override void Exec()
	{
		base.Exec();
		switch (this.AnimStep)
		{
		case 0:
		{
			if (this.animation != null)
			{
				// The clip name starts from CreateMotionName's result. It is replaced by a
				// character-unique name when that lookup changes "death", otherwise by the common
				// name when that differs from "death".
				string clip_name = string.Empty;
				this.CreateMotionName("death", out clip_name, AnimBase.eMotionNameFlag.ADD_NONE);
				string motionName = "death";
				this.CheckCharacterUniqueMotion(motionName, out motionName, AnimBase.eMotionNameFlag.ADD_KAGUNE);
				if (motionName != "death")
				{
					clip_name = motionName;
				}
				else
				{
					this.CreateCommonMotionName(motionName, out motionName, AnimBase.eMotionNameFlag.ADD_KAGUNE, false);
					if (!motionName.Equals("death"))
					{
						clip_name = motionName;
					}
				}
				if (this.animation[clip_name])
				{
					this.MotionPlay(clip_name, 0f, 1f);
					this.AnimEndTime = this.animation[clip_name].length;
					if (this.Owner.Weapon.isMotionOn())
					{
						this.CreateMotionName("death", out clip_name, AnimBase.eMotionNameFlag.ADD_KAGWEP);
						this.Owner.Weapon.MotionPlay(clip_name, 1f);
					}
				}
				else
				{
					Debug.LogError("Motion Failed. Name = [ {0} ]", new object[]
					{
						clip_name
					});
					// On a missing clip this breaks before NextStep, so the step stays 0 and KAMAE
					// is requested at once.
					this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
					this.Owner.ChangeTreasureModel();
					break;
				}
				if (this.Owner.IsBoss)
				{
					SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_cm_9100_00", 0f);
					SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_cm_9101_00", 0f);
					Utility.clrFLAG(ref this.Owner.mStateF, 256u);
				}
				if (this.Owner.HPCircle != null)
				{
					this.Owner.HPCircle.setDraw = false;
				}
				if (this.Owner.IsMainBoss && !LocationEntityBase<Quest>.getInstance().isGhostMode)
				{
					GameObject gameObject = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.DEMO, this.Owner.gameObject, null);
					if (gameObject == null)
					{
						Debug.LogError("MstepWallActionDemoWait: camObj not found");
					}
					else
					{
						DemoCamera demoCamera = gameObject.GetComponent<DemoCamera>();
						if (demoCamera == null)
						{
							Debug.LogError("MstepWallActionDemoWait: cam not found");
						}
						else
						{
							this.CameraWaitTime = demoCamera.PlayDemo(DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Boss_Dead), true, true, 0u);
							// Runs when the demo ends and shows again only the other characters
							// that are alive and not treasure. The hiding loops below hide all
							// others whether dead or not.
							System.Action procEntity_End = delegate
							{
								foreach (AppCharacter player in SystemBase<BattleSystem>.Instance.PlList1)
								{
									if (!(player == this.Owner))
									{
										if (!player.isDead(false))
										{
											if (!player.IsTreasure())
											{
												player.setDraw(true);
											}
										}
									}
								}
								foreach (AppCharacter enemy in SystemBase<BattleSystem>.Instance.EmList)
								{
									if (!(enemy == this.Owner))
									{
										if (!enemy.isDead(false))
										{
											if (!enemy.IsTreasure())
											{
												enemy.setDraw(true);
											}
										}
									}
								}
								SystemBase<BattleSystem>.Instance.setAllGimmickActive(true);
								SystemBase<BattleSystem>.Instance.setCharacterEftApply();
							};
							foreach (AppCharacter player in SystemBase<BattleSystem>.Instance.PlList1)
							{
								if (!(player == this.Owner))
								{
									player.setDraw(false);
									SystemBase<EffectControlSystem>.Instance.RemoveEft(player.gameObject, "eff_cm_0500_00", 0f);
									SystemBase<EffectControlSystem>.Instance.RemoveEft(player.gameObject, "eff_cm_7100_00", 0f);
								}
							}
							foreach (AppCharacter enemy in SystemBase<BattleSystem>.Instance.EmList)
							{
								if (!(enemy == this.Owner))
								{
									enemy.setDraw(false);
									SystemBase<EffectControlSystem>.Instance.RemoveEft(enemy.gameObject, "eff_cm_0510_00", 0f);
									SystemBase<EffectControlSystem>.Instance.RemoveEft(enemy.gameObject, "eff_cm_7100_00", 0f);
								}
							}
							SystemBase<BattleSystem>.Instance.setAllGimmickActive(false);
							SystemBase<BattleSystem>.Instance.ClearCharacterEftAll();
							// The callback is queued with the demo length, which matches the wait
							// used in step 2.
							QueboxCollection.Que.Add(new QueEntity_Default(procEntity_End), this.CameraWaitTime, true);
						}
					}
					if (this.Owner.IsNormalBoss)
					{
						SystemBase<EffectControlSystem>.Instance.RemoveEft(this.Owner.gameObject, "eff_cm_9000_00", 0f);
					}
					else if (this.Owner.IsLastBoss)
					{
						SystemBase<EffectControlSystem>.Instance.RemoveEft(this.Owner.gameObject, "eff_cm_9001_00", 0f);
					}
					else if (this.Owner.IsMidBoss)
					{
						SystemBase<EffectControlSystem>.Instance.RemoveEft(this.Owner.gameObject, "eff_cm_9002_00", 0f);
					}
				}
				else
				{
					this.CameraWaitTime = 0f;
				}
			}
			// Also reached when animation is null, which skips straight to the fade step.
			this.NextStep(this.AnimStep + 1);
			break;
		}
		case 1:
			if (this.AnimTime >= 1.2f)
			{
				CharacterColorAnm colorAnm = this.Owner.GetComponent<CharacterColorAnm>();
				if (colorAnm != null)
				{
					this.Owner.setVisibleGauge(false);
					colorAnm.StartAnmFadeOut(this.FADE_TIME);
				}
				this.NextStep(this.AnimStep + 1);
			}
			break;
		case 2:
			// All conditions must hold together. Example: clip length 2.0 and camera wait 3.5
			// means advancing at AnimTime 3.5. Step 2 starts near AnimTime 1.2, so the 0.5 fade
			// condition adds nothing in that case.
			if (this.AnimEndTime >= 0f && this.AnimTime >= this.AnimEndTime && this.AnimReqName.Length > 0 && this.AnimTime >= this.CameraWaitTime && this.AnimStepTime >= this.FADE_TIME)
			{
				this.NextStep(this.AnimStep + 1);
			}
			break;
		case 3:
			if (this.Owner.HPCircle != null)
			{
				this.Owner.HPCircle.setDraw = true;
			}
			this.Owner.ChangeTreasureModel();
			this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
			this.NextStep(this.AnimStep + 1);
			break;
		}
	}
}
