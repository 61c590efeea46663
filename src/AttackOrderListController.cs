/*
 * Drives the six-slot turn-order strip in the battle UI. Awake looks up the labels and sprites of
 * slots standby1 to standby6 under the child Animator, hides the turn numbers and sends the list
 * to its out pose. After that, UpdateOrderList or ReqInAnim copy the first six entries of
 * BattleSystem's AttackOrderList into the slots, ReqMask lays a mask over them and blocks their
 * clicks, and ReqOutAnim moves the list away. Every animation request goes through the AnimState
 * property, which fires a trigger only when the state changes. Each frame, a left mouse press
 * turns off all characters' mini-status arrows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 攻撃順リストのコントローラ
/// </summary>
public class AttackOrderListController : SystemBase<AttackOrderListController> 
{
	private const int LIST_MAX = 6;
	
	//リストにあるUILabel
	UILabel[] mTurnNumList    = null;
	UILabel[] mNameList       = null;
	UILabel[] mPartyNameList  = null;
	UISprite[] mFrameList     = null;
	UISprite[] mMaskList      = null;
    Animator  mAnim           = null;
	
	/// <summary>
	/// HOVER時
	/// </summary>
	public static readonly Color32 PlHoverColor    = new Color32(0, 213, 255, 255);
	public static readonly Color32 PlPressedColor  = new Color32(9, 0, 255, 255);
	public static readonly Color32 EmHoverColor    = new Color32(255, 90, 60, 255);
	public static readonly Color32 EmPressedColor  = new Color32(162, 0, 0, 255);

    /// <summary>
    /// アニメ種類
    /// </summary>
    public enum eAnim
    {
        NONE,
        IN,
        OUT,
    }

    /// <summary>
    /// The state starts at NONE, so the out request made in Awake is not skipped as a repeat.
    /// </summary>
    private eAnim mAnimState = eAnim.NONE;
    /// <summary>
    /// Animator parameter names are indexed by the eAnim value, so IN maps to "in" and OUT to
    /// "out". NONE has no parameter and holds null.
    /// </summary>
    private string[] anmName = { null, "in", "out" };

    /// <summary>
    /// アニメ状態
    /// </summary>
    eAnim AnimState
    {
        get
        {
            return mAnimState;
        }
        set
        {
            // Asking for the current state again does nothing, so calling ReqOutAnim twice in a
            // row fires the out trigger only once.
            if (mAnimState == value)
            {
                return;
            }

            // Clears every named parameter before the new trigger is set, so a parameter still set
            // from the previous request cannot linger alongside the new one.
            ClearAnimState();

            mAnimState = value;
            // For example, going from IN to OUT sets "in" and "out" to false, stores OUT and fires
            // the "out" trigger.
            mAnim.SetTrigger(anmName[(int)value]);
        }
    }

    void ClearAnimState()
    {
        mAnimState = eAnim.NONE;
        // The state field is reset to NONE first. The loop then skips the null entry for NONE and
        // sets every other parameter to false.
        for (int i = 0; i < anmName.Length; ++i)
        {
            if (anmName[i] == null)
            {
                continue;
            }
            mAnim.SetBool(anmName[i], false);
        }
    }

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// The Animator may sit on this object or on any child. Every slot path below is searched
		// from the Animator's transform, not from this object.
		mAnim = gameObject.GetComponentInChildren<Animator>();
        if (mAnim == null)
        {
            Debug.LogError("Error: Animator is not found!!!");
            Destroy(this);
        }

		// Each standbyN group supplies five parts (turn_num, Label, party_Label, frame,
		// frame_mask), and each part is stored at index N-1 of its matching array.
		Transform _Turn_1     = mAnim.transform.Find("standby1/turn_num");
		Transform _Turn_2     = mAnim.transform.Find("standby2/turn_num");
		Transform _Turn_3     = mAnim.transform.Find("standby3/turn_num");
		Transform _Turn_4     = mAnim.transform.Find("standby4/turn_num");
		Transform _Turn_5     = mAnim.transform.Find("standby5/turn_num");
		Transform _Turn_6     = mAnim.transform.Find("standby6/turn_num");
		mTurnNumList          = new UILabel[6] { _Turn_1.GetComponent<UILabel>(),
		                                         _Turn_2.GetComponent<UILabel>(),
		                                         _Turn_3.GetComponent<UILabel>(),
		                                         _Turn_4.GetComponent<UILabel>(),
		                                         _Turn_5.GetComponent<UILabel>(),
		                                         _Turn_6.GetComponent<UILabel>() };

		Transform _Name_1     = mAnim.transform.Find("standby1/Label");
		Transform _Name_2     = mAnim.transform.Find("standby2/Label");
		Transform _Name_3     = mAnim.transform.Find("standby3/Label");
		Transform _Name_4     = mAnim.transform.Find("standby4/Label");
		Transform _Name_5     = mAnim.transform.Find("standby5/Label");
		Transform _Name_6     = mAnim.transform.Find("standby6/Label");
		mNameList             = new UILabel[6]{ _Name_1.GetComponent<UILabel>(),
		                                        _Name_2.GetComponent<UILabel>(),
		                                        _Name_3.GetComponent<UILabel>(),
		                                        _Name_4.GetComponent<UILabel>(),
		                                        _Name_5.GetComponent<UILabel>(),
		                                        _Name_6.GetComponent<UILabel>() };
		
		Transform _Party_1    = mAnim.transform.Find("standby1/party_Label");
		Transform _Party_2    = mAnim.transform.Find("standby2/party_Label");
		Transform _Party_3    = mAnim.transform.Find("standby3/party_Label");
		Transform _Party_4    = mAnim.transform.Find("standby4/party_Label");
		Transform _Party_5    = mAnim.transform.Find("standby5/party_Label");
		Transform _Party_6    = mAnim.transform.Find("standby6/party_Label");
		mPartyNameList        = new UILabel[6]{ _Party_1.GetComponent<UILabel>(),
		                                        _Party_2.GetComponent<UILabel>(),
		                                        _Party_3.GetComponent<UILabel>(),
		                                        _Party_4.GetComponent<UILabel>(),
		                                        _Party_5.GetComponent<UILabel>(),
		                                        _Party_6.GetComponent<UILabel>() };

		Transform _Frame_1      = mAnim.transform.Find("standby1/frame");
		Transform _Frame_2      = mAnim.transform.Find("standby2/frame");
		Transform _Frame_3      = mAnim.transform.Find("standby3/frame");
		Transform _Frame_4      = mAnim.transform.Find("standby4/frame");
		Transform _Frame_5      = mAnim.transform.Find("standby5/frame");
		Transform _Frame_6      = mAnim.transform.Find("standby6/frame");
		mFrameList              = new UISprite[6]{ _Frame_1.GetComponent<UISprite>(),
		                                           _Frame_2.GetComponent<UISprite>(),
		                                           _Frame_3.GetComponent<UISprite>(),
		                                           _Frame_4.GetComponent<UISprite>(),
		                                           _Frame_5.GetComponent<UISprite>(),
		                                           _Frame_6.GetComponent<UISprite>() };

		Transform _Mask_1      = mAnim.transform.Find("standby1/frame_mask");
		Transform _Mask_2      = mAnim.transform.Find("standby2/frame_mask");
		Transform _Mask_3      = mAnim.transform.Find("standby3/frame_mask");
		Transform _Mask_4      = mAnim.transform.Find("standby4/frame_mask");
		Transform _Mask_5      = mAnim.transform.Find("standby5/frame_mask");
		Transform _Mask_6      = mAnim.transform.Find("standby6/frame_mask");
		mMaskList              = new UISprite[6]{ _Mask_1.GetComponent<UISprite>(),
		                                          _Mask_2.GetComponent<UISprite>(),
		                                          _Mask_3.GetComponent<UISprite>(),
		                                          _Mask_4.GetComponent<UISprite>(),
		                                          _Mask_5.GetComponent<UISprite>(),
		                                          _Mask_6.GetComponent<UISprite>() };

		// Hides every turn-number label at start, finding each one again by its
		// standby{i+1}/turn_num path. UpdateOrderList and ReqInAnim turn these labels back on only
		// for enemy entries.
		for(int i = 0; i < mTurnNumList.Length; i++)
		{
			string turnNumName = string.Format("standby{0}/turn_num",i+1);
			Transform _turnNum = mAnim.transform.Find(turnNumName);
			if( _turnNum != null )
			{
				_turnNum.gameObject.SetActive(false);
			}
		}

        // 初期位置に戻す
        ReqOutAnim();

        // The out trigger has already been fired just above. On the first tutorial stage the whole
        // list is also switched off.
        if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
        {
            gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// Update runs only while the object is active, so while the list is switched off this
		// component does not clear the arrows.
		UpdateMiniStatusArrow();
	}

	/// <summary>
	/// リストの更新
	/// </summary>
	public void UpdateOrderList()
	{
        // Holds the characters already placed in an earlier slot during this pass. It lets a
        // character who appears again later in the order be told apart from its first appearance.
        List<AppCharacter> usedList = new List<AppCharacter>();
		// Fills only min(6, AttackOrderList.Count) slots, in order. With four entries, slots 4 and
		// 5 keep whatever text and sprites they had before.
		for ( int i = 0; i < mNameList.Length && i < SystemBase<BattleSystem>.Instance.AttackOrderList.Count; i++ )
		{
			AppCharacter chr = SystemBase<BattleSystem>.Instance.AttackOrderList[i].GetComponent<AppCharacter>();

			bool overFlag = false;

			// Player entries show the short name in the party label and hide the name and
			// turn-count labels. The frame sprite depends only on whether the race is GHOUL. An
			// entry with neither tag keeps the previous frame and label visibility, but its texts
			// are still overwritten below.
			if( SystemBase<BattleSystem>.Instance.AttackOrderList[i].tag == "Players" )
			{
				mFrameList[i].spriteName			= (chr.RaceType == ChrDefine.eRace.GHOUL) ? "next_turn_fream_ghoul" : "next_turn_fream_investigator";
				mTurnNumList[i].gameObject.SetActive(false);
				mNameList[i].gameObject.SetActive(false);
				mPartyNameList[i].gameObject.SetActive(true);
			}
			else if( SystemBase<BattleSystem>.Instance.AttackOrderList[i].tag == "Enemys" )
			{
				// Enemy entries use the enemy frame variant. They show the plain name label and
				// the attack count, and hide the party label.
				mFrameList[i].spriteName			= (chr.RaceType == ChrDefine.eRace.GHOUL) ? "next_turn_fream_enemy_ghoul" : "next_turn_fream_enemy_investigator";
				mTurnNumList[i].gameObject.SetActive(true);
				mNameList[i].gameObject.SetActive(true);
				mPartyNameList[i].gameObject.SetActive(false);
			}

            // 同じキャラがCharacterListに存在しているかを確認
            if (usedList.Count > 0 && usedList.Find(c => c == chr) != null)
            {
                // 存在しているなら、overFlagを立てる
                overFlag = true;
            }
            else
            {
                // キャラが存在していないなら、usedに追加
                usedList.Add(chr);
            }

			mNameList[i].text = chr.mChrShortName;
			mPartyNameList[i].text = chr.mChrShortName;
			// The count shows the character's AtkCount, except on a repeat appearance. With an
			// order of A, B, A, slot 0 shows A's count and slot 2 shows "-".
			string count = string.Format( "{0}", chr.Status.AtkCount );

			// 今回攻撃があるキャラはオーバーフローの『-』
			if( overFlag )
			{
				count = "-";
			}
			mTurnNumList[i].text = count;

			// All four button-state sprites of the slot's parent UIButton get the frame sprite
			// chosen above. Hovering, pressing or disabling the slot therefore keeps the image
			// that matches its side and race.
			UIButton parentButton = mFrameList[i].transform.parent.GetComponent<UIButton>();
			if(parentButton != null)
			{
				parentButton.normalSprite = mFrameList[i].spriteName;
				parentButton.hoverSprite = mFrameList[i].spriteName;
				parentButton.pressedSprite = mFrameList[i].spriteName;
				parentButton.disabledSprite = mFrameList[i].spriteName;
			}
		}
	}

	/// <summary>
	/// IN
	/// </summary>
	public void ReqInAnim()
	{
        // Refreshes the slots the same way as UpdateOrderList, except that null entries are
        // skipped and leave their slot untouched. It then plays the in animation.
        List<AppCharacter> usedList = new List<AppCharacter>();
        
        for (int i = 0; i < mNameList.Length && i < SystemBase<BattleSystem>.Instance.AttackOrderList.Count; i++)
        {
            if (SystemBase<BattleSystem>.Instance.AttackOrderList[i] == null)
            {
                continue;
            }

            bool overFlag = false;

            AppCharacter chr = SystemBase<BattleSystem>.Instance.AttackOrderList[i].GetComponent<AppCharacter>();

            if (SystemBase<BattleSystem>.Instance.AttackOrderList[i].tag == "Players")
            {
                mFrameList[i].spriteName = (chr.RaceType == ChrDefine.eRace.GHOUL) ? "next_turn_fream_ghoul" : "next_turn_fream_investigator";
                mTurnNumList[i].gameObject.SetActive(false);
                mNameList[i].gameObject.SetActive(false);
                mPartyNameList[i].gameObject.SetActive(true);
            }
            else if (SystemBase<BattleSystem>.Instance.AttackOrderList[i].tag == "Enemys")
            {
                mFrameList[i].spriteName = (chr.RaceType == ChrDefine.eRace.GHOUL) ? "next_turn_fream_enemy_ghoul" : "next_turn_fream_enemy_investigator";
                mTurnNumList[i].gameObject.SetActive(true);
                mNameList[i].gameObject.SetActive(true);
                mPartyNameList[i].gameObject.SetActive(false);
            }

            // 同じキャラがCharacterListに存在しているかを確認
            if (usedList.Count > 0 && usedList.Find(c => c == chr) != null)
            {
                // 存在しているなら、overFlagを立てる
                overFlag = true;
            }
            else
            {
                // キャラが存在していないなら、usedに追加
                usedList.Add(chr);
            }

            mNameList[i].text = chr.mChrShortName;
            mPartyNameList[i].text = chr.mChrShortName;
            string count = string.Format("{0}", chr.Status.AtkCount);

            // 今回攻撃があるキャラはオーバーフローの『-』
            if (overFlag)
            {
                count = "-";
            }
            mTurnNumList[i].text = count;

            UIButton parentButton = mFrameList[i].transform.parent.GetComponent<UIButton>();
            if (parentButton != null)
            {
                parentButton.normalSprite = mFrameList[i].spriteName;
                parentButton.hoverSprite = mFrameList[i].spriteName;
                parentButton.pressedSprite = mFrameList[i].spriteName;
                parentButton.disabledSprite = mFrameList[i].spriteName;
            }
        }

        // Fired after the slots are filled. If the state is already IN, no trigger fires and only
        // the slot contents change.
        PlayAnim(eAnim.IN);
	}

	/// <summary>
	/// OUT
	/// </summary>
	public void ReqOutAnim()
	{
		// Goes through AnimState, so it does nothing while the list is already in the OUT state.
		PlayAnim(eAnim.OUT);
	}

	/// <summary>
	/// マスクのON/OFF
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void ReqMask( bool flag )
	{
        List<AppCharacter> usedList = new List<AppCharacter>();

		// Uses the same slot range as the refresh methods. Null entries are skipped, and their
		// masks keep their previous visibility.
		for ( int i = 0; i < mNameList.Length && i < SystemBase<BattleSystem>.Instance.AttackOrderList.Count; i++ )
		{
            if (SystemBase<BattleSystem>.Instance.AttackOrderList[i] == null)
            {
                continue;
            }

			AppCharacter chr = SystemBase<BattleSystem>.Instance.AttackOrderList[i].GetComponent<AppCharacter>();

			// back色マスクの表示
			mMaskList[i].gameObject.SetActive( flag );
			// The mask gets the same sprite name that the refresh methods give the frame for that
			// side and race.
			if( SystemBase<BattleSystem>.Instance.AttackOrderList[i].tag == "Players" )
			{
				mMaskList[i].spriteName = (chr.RaceType == ChrDefine.eRace.GHOUL) ? "next_turn_fream_ghoul" : "next_turn_fream_investigator";
			}
			else if( SystemBase<BattleSystem>.Instance.AttackOrderList[i].tag == "Enemys" )
			{
				mMaskList[i].spriteName = (chr.RaceType == ChrDefine.eRace.GHOUL) ? "next_turn_fream_enemy_ghoul" : "next_turn_fream_enemy_investigator";
			}

			// マスクの有無によるBoxColliderのEnabledを制御
			if( mMaskList[i].parent.collider )
			{
				// The collider on the mask's parent widget is off while the mask shows and on when
				// it is hidden, so masked slots stop taking clicks.
				mMaskList[i].parent.collider.enabled = !flag;
			}
		}
	}
	
	/// <summary>
	/// アニメーションの開始
	/// </summary>
	private void PlayAnim( eAnim Anim )
	{
        // Every animation request passes through AnimState, which handles the repeat check and the
        // parameter reset.
        AnimState = Anim;
	}

	/// <summary>
	/// ミニステータスの名前のアロー表示制御
	/// </summary>
	private void UpdateMiniStatusArrow()
	{
		// GetMouseButtonDown(0) is true only on the frame the left button goes down. The arrows
		// are therefore cleared once per click, whatever was clicked.
		if ( Input.GetMouseButtonDown(0) )
		{
			// 誰かが調べられていたら表示を戻す
			SystemBase<BattleSystem>.Instance.AllCharMiniStatusArrowOff();
		}
	}
}
