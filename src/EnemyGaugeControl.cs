/*
 * Draws an enemy HP gauge with two sliders and an Animator. setTarget binds an AppCharacter, loads
 * its icon, name and race background, and queues a dead, damage or reset order from its HP and the
 * gauge's isDead state. UpdateGauge runs each frame and once at the end of setTarget. It sets
 * mGauge to current HP over max, eases mGaugeAdd from HitPointOld to HitPoint over HP_MOVE_TIME,
 * and turns queued orders and HP changes into Animator triggers. A null target hides the gauge.
 */
using UnityEngine;

public class EnemyGaugeControl : UIControllBase {
	//敵が死んだ際の待機アニメーション
	private const string LOOP_ANIMATION = "Base Layer.UI_parts_enemy_gauge_action@loop";
	//ゲージ本体
	GameObject mEnemyGauge = null;
	//ターゲットのステータスクラス
	MiniStatusControll mTargetStatus = null;
	AppCharacter mTarget = null;
	Animator mAnimator = null;
	//現在のHP
	UISlider mGauge = null;
	//現在のHP更新時のHP
	UISlider mGaugeAdd = null;
	//アイコン
	UISprite mIcon = null;
	//名前
	UILabel   mName = null;
	//背景
	UISprite mBackGround = null;
	//前回更新時のHP
	int mOldHP = 0;
	//更新フレーム
	float mHPMoveCount = 1.0f;
	//伸縮時間
	const float HP_MOVE_TIME = 0.3f;
	//ゲージの死亡状態オーダー
	bool isDead = false;
	/// <summary>
	/// These pending orders are set by setTarget and consumed by UpdateGauge. reserbDeadOrder
	/// chooses the dead trigger over start_dead for the next death.
	/// </summary>
	bool deadOrder = false;
	bool damageOrder = false;
	bool deadResetOrder = false;
	bool reserbDeadOrder = false;
	
	protected override void awakeControll()
	{
		SetUp();
	}
	
	protected override void startControll()
	{
	
	}
	
	//常時処理
	protected override void updateControll()
	{
		// ゲージ更新処理
		UpdateGauge();
	}
	
	protected override void destroyControll()
	{
	}
	
	private void SetUp()
	{
		mEnemyGauge = gameObject;

		Transform getTransform = gameObject.transform;

		mGauge     = getTransform.Find("child/enemy_gauge").GetComponent<UISlider>();
		if(mGauge == null)
		{
			Debug.LogError("child/EnemyGaugeControl : enemy_gauge not found");
		}
		mGaugeAdd  = getTransform.Find("child/addition_gauge").GetComponent<UISlider>();
		if(mGaugeAdd == null)
		{
			Debug.LogError("child/EnemyGaugeControl : addition_gauge not found");
		}
		mIcon      = getTransform.transform.Find("child/chara").GetComponent<UISprite>();
		if(mIcon == null)
		{
			Debug.LogError("child/EnemyGaugeControl : chara not found");
		}
		mName      = getTransform.transform.Find("child/Label_chara").GetComponent<UILabel>();
		if(mName == null)
		{
			Debug.LogError("child/EnemyGaugeControl : Label_chara not found");
		}
		mBackGround = getTransform.transform.Find("child/Background").GetComponent<UISprite>();
		if(mBackGround == null)
		{
			Debug.LogError("child/EnemyGaugeControl : Background not found");
		}

		mAnimator = getTransform.GetComponent<Animator>();
	}

	/*============================================================
	 * ゲージの更新処理
	 =============================================================*/
	private void UpdateGauge()
	{
		// If any cached part is missing, the update does nothing at all, including hiding the
		// gauge for a null target.
		if(mEnemyGauge == null)
		{
			// ゲージそのものが NULL
			return;
		}
		
		if(mGauge == null)
		{
			return;
		}

		if(mGaugeAdd == null)
		{
			return;
		}
		
		if(mIcon == null)
		{
			return;
		}
		
		if(mName == null)
		{
			return;
		}

		if(mTarget == null)
		{
			//ターゲットがNULLの場合は死んでいるとみなしゲージを消す
			gameObject.SetActive(false);
			return;
		}
		else
		{
			gameObject.SetActive(true);
		}

		if(mGauge)
		{
			mGauge.value = (float)mTarget.Status.HitPoint / mTarget.Status.HitPointMax;
			Transform fgGaugeTra = mGauge.gameObject.transform.FindChild("Foreground");
		}
		
		if(mGaugeAdd)
		{		
			// HP changes are detected by comparing HitPointOld with the cached mOldHP, not by
			// HitPoint. A change while not dead fires start_dead, or dead when reserbDeadOrder is
			// set, once HitPoint is 0 or below. Otherwise it fires damage when HitPointOld
			// dropped; a rise fires nothing. Any change restarts the trailing animation.
			if(mTarget.Status.HitPointOld != mOldHP)
			{
				//死への最初の移行かつ更新されている場合
				if(isDead == false)
				{
					//HPが0になった上で更新かかっている場合
					if(mTarget.Status.HitPoint <= 0)
					{
						if(mAnimator != null)
						{
							if(reserbDeadOrder == true)
							{
								mAnimator.SetTrigger("dead");
								reserbDeadOrder = false;
							}
							else
							{
								mAnimator.SetTrigger("start_dead");
							}
						}
						
						isDead = true;
					}
					else if(mOldHP > mTarget.Status.HitPointOld)
					{
						if(mAnimator != null)
						{
							mAnimator.SetTrigger("damage");
						}
					}
				}
				
				mHPMoveCount = 0.0f;
				mOldHP = mTarget.Status.HitPointOld;
			}
			
			// Only one order is handled per frame: reset first, then dead, then damage. A reset
			// clears a dead order, but a damage order waits for the next frame. Example: setTarget
			// with firstSet on a live target while dead sets reset and damage, so dead_reset fires
			// this frame and damage the next.
			if(deadResetOrder == true)
			{
				if(mAnimator != null)
				{
					//ゲージステートのリセット
					mAnimator.SetBool("dead", false);
					mAnimator.SetBool("start_dead", false);
					mAnimator.SetTrigger("dead_reset");
				}
				deadResetOrder = false;
				deadOrder = false;
				isDead = false;
			}
			else if(deadOrder == true)
			{
				if(mAnimator != null)
				{
					//ゲージリセットのキャンセル
					if(reserbDeadOrder == true)
					{
						mAnimator.SetTrigger("dead");
						reserbDeadOrder = false;
					}
					else
					{
						mAnimator.SetTrigger("start_dead");
					}
				}
				
				isDead = true;
				deadOrder = false;
			}
			else if(damageOrder == true)
			{
				if(mAnimator != null)
				{
					// ダメージによるゲージアクション発生
					mAnimator.SetBool("dead", false);
					mAnimator.SetBool("start_dead", false);
					mAnimator.SetTrigger("damage");
				}
				
				damageOrder = false;
			}
			
			// Example: HitPointOld 800, HitPoint 500, max 1000 and count 0.15 give factor 0.5,
			// Lerp 650 and value 0.65; at count 0.3 it reaches 500 and 0.5.
			int AddHP = Mathf.FloorToInt(Mathf.Lerp(mTarget.Status.HitPointOld,mTarget.Status.HitPoint,(mHPMoveCount / HP_MOVE_TIME)));
			
			mGaugeAdd.value = (float)AddHP / mTarget.Status.HitPointMax;
							
			mHPMoveCount += Time.deltaTime;
			if(mHPMoveCount >= HP_MOVE_TIME) {
				mHPMoveCount = HP_MOVE_TIME;
			}
		}

		// While dead, reaching the loop state fires start_dead and clears reserbDeadOrder.
		if(isDead == true && mAnimator != null)
		{
			if(mAnimator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash(LOOP_ANIMATION) &&
			   mAnimator != null)
			{
				// 死の待機アニメーションに移行
				mAnimator.SetTrigger("start_dead");
				reserbDeadOrder = false;
			}
			
			return;
		}
	}	

	/// <summary>
	/// A null target clears every order except reserbDeadOrder and blanks the icon and name; the
	/// gauge itself hides on the next UpdateGauge. A target without a gauge object returns after
	/// mTarget is stored, leaving the orders, icon and name from before.
	/// </summary>
	public void setTarget(AppCharacter target, bool firstSet, bool reserbDead)
	{
		mTarget = target;
		if(mTarget == null)
		{
			isDead = false;
			deadOrder = false;
			damageOrder = false;
			deadResetOrder = false;
			mTargetStatus = null;
			
			mIcon.spriteName = string.Empty;
			mName.text = string.Empty;

			return;
		}

		GameObject getGauge = mTarget.GetGauge();
		if(getGauge == null)
		{
			return;
		}
		mTargetStatus = getGauge.GetComponent<MiniStatusControll>();

		//なぜかここでスクリプト呼んで処理しないとHPの画像変更が起こらない。。
		//また、再取得すると前にゲージに出ていた値も出る
		gameObject.SetActive(true);
		gameObject.SetActive(false);
		gameObject.SetActive(true);
		
		deadOrder = false;
		damageOrder = false;
		deadResetOrder = false;
		reserbDeadOrder = reserbDead;

		//初めてターゲットに入った場合
		if(firstSet == true)
		{
			//現在のHPの段階でアクションを分岐
			if(mTarget.Status.HitPoint <= 0)
			{
				deadOrder = true;
			}
			else
			{
				if(isDead == true)
				{
					deadResetOrder = true;
					isDead = false;
				}
				
				damageOrder = true;
			}
		}
		//2回目以降の場合は
		else
		{
			if(isDead == true)
			{
				if(mTarget.Status.HitPoint > 0)
				{
					isDead = false;
					deadResetOrder = true;
				}
				//NPC護衛対象用の処理
				else
				{
					deadOrder = true;
				}
			}
			else
			{
				if(mTarget.Status.HitPoint <= 0)
				{
					deadOrder = true;
				}
				else
				{
					isDead = false;
					deadResetOrder = true;
				}
			}
		}
		
		// Syncing mOldHP here keeps the new target's current HitPointOld from counting as a change
		// on the next update.
		mOldHP = mTarget.Status.HitPointOld;
		
		
		//ゲージのアイコン変更
		string path = mTarget.mIconType;
		GameObject resObj = SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.battleicon_small_asset, path);
		if(resObj)
		{
			mIcon.atlas = resObj.GetComponent<UIAtlas>();
		}
		// The sprite name is set even when the atlas resource is missing; in that case the
		// previous atlas stays.
		mIcon.spriteName = path;
		
		//ゲージの名前変更
		mName.text = mTarget.mChrName;
		
		//ゲージの背景変更
		if(mTarget.RaceType == ChrDefine.eRace.GHOUL)
		{
			mBackGround.spriteName = "base_ghoul_gauge";
		}
		else
		{
			mBackGround.spriteName = "base_investigator_gauge";
		}

		// ゲージをなぜか初期化したフレームだけ変な名前のスプライトを読み込む
		// その為、再度更新をかける(ゴーストイベント限定)
		UpdateGauge();
	}
}
