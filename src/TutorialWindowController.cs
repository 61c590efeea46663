/*
 * Drives the tutorial message window. It looks up a message by step, type and index in the master
 * data, shows the matching mask through TutorialFrameController, waits for loading to finish, and
 * then places and fills the window. A message whose type is not 1 pauses the battle and opens a
 * tap area. TapEvent undoes that, closes the window and frame once a lobby category's tutorial has
 * been read, and runs the stored callback once. The class can also snapshot battle characters'
 * positions, rotations and hit points and restore them later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Master;

public class TutorialWindowController : SystemBase<TutorialWindowController>
{
    public int TutorialCategoryStep;
    /// <summary>
    /// Reset to 0 by StepInTutorialCategory whenever the category advances.
    /// </summary>
    public int TutorialPartStep ;
    public bool TutorialReady;
    /// <summary>
    /// True while a tap-to-continue message is shown; set in WindowActiveProc and cleared by
    /// TapEvent.
    /// </summary>
    public bool TapMode = false;

    public Dictionary<int, int> playlog_success = new Dictionary<int, int>() {
        {2, 4},{3,6 },{4,10 },{5, 12},{ 6, 14},
    };
    public Dictionary<int, int> playlog_failed = new Dictionary<int, int>() {
        {1, 3},{3,5 },{4,9 },{5, 11},{ 6, 13},
    };

    /// <summary>
    /// Pending action run by TapEvent. Only a non-null Func overwrites it, so an earlier action
    /// stays pending when a later message passes none.
    /// </summary>
    private Action callback = null;
    private GameObject _upLocator   = null;
    private GameObject _downLocator = null;
    private GameObject _tapArea = null;
    private GameObject _window = null;
    private UILabel _messageLabel = null;

    /// <summary>
    /// Child lookups are cached on first use: "up" and "under" give the two window positions,
    /// "Sprite" is the tap area, "draw" is the window, and its "Label" holds the text.
    /// </summary>
    GameObject UpLocator    { get { if (_upLocator == null)    { _upLocator = gameObject.transform.Find("up").gameObject as GameObject; } return _upLocator; } }
    GameObject DownLocator  { get { if (_downLocator == null)  { _downLocator = gameObject.transform.Find("under").gameObject as GameObject; } return _downLocator; } }
    GameObject TapArea      { get { if (_tapArea == null)      { _tapArea = gameObject.transform.Find("Sprite").gameObject as GameObject; } return _tapArea; } }
    GameObject Window       { get { if (_window == null)       { _window = gameObject.transform.Find("draw").gameObject as GameObject; } return _window; } }
    UILabel    MessageLabel { get { if (_messageLabel == null) { _messageLabel = Window.transform.Find("Label").GetComponent<UILabel>(); } return _messageLabel; } }

    public enum eWindowPos
    {
        UP,
        DOWN,
    };

    /// <summary>
    /// Values of TutorialCategoryStep: 1-6 are the battle tutorial's; the lobby screens set the others
    /// (Lobby_Dungeon 91 and 12, Lobby_Monster 92, Lobby_Shop 93, Lobby_Gasha 94, Lobby_Pvp 95, Lobby_Pvp24 96,
    /// MonsterEvolution 10 and 13, MonsterTopMenu 14, MonsterStrengthening 15), and Awake resumes at 7 or 8.
    /// </summary>
    public enum eStepCategoryTutorial
    {
        Idle = 0,
        MenuStart = 7,
        MenuEnd = 8,
        Evolution = 10,
        AllStoryEnd = 12,
        SubQuinqueEnd = 13,
        Strengthing = 14,
        ArousalEnd = 15,
        StoryEnd = 91,
        HenseiEnd = 92,
        ShopEnd = 93,
        GashaEnd = 94,
        Pvp23 = 95,
        Pvp24 = 96,
    }

    /// <summary>
    /// The list is created here so memoryCharacterPosition can clear it on first use.
    /// </summary>
    public TutorialWindowController()
    {
        this.mCharacterList = new List<locationInfo>();
    }

    void Awake()
    {
        // The step starts at 0, or at 1 when a Quest instance exists. The account's saved tutorial
        // step then overrides it: step 1 gives 1, step 2 resumes at 7 with TutorialReady false,
        // and step 3 or more resumes at 8 unless isMenu is set. Both resume cases set
        // TutorialPartStep to 1.
        SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 0;
        if (LocationEntityBase<Quest>.getInstance() != null)
        {
            SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 1;
        }

        // チュートリアル途中再起動（敵まで進んでいる場合）
        if (Account.getTutorial.Step == 1)
        {
            SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 1;
        }
        else if(Account.getTutorial.Step == 2)
        {
            SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 7;
            SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
            SystemBase<TutorialWindowController>.Instance.TutorialReady = false;
        }
        else if (Account.getTutorial.Step >= 3 && !Account.getTutorial.isMenu)
        {
            SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 8;
            SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
        }
    }

    // カテゴリごとのステップ数をインクリメントさせる
    public void StepInTutorialCategory()
    {
        this.TutorialCategoryStep++;
        this.TutorialPartStep = 0;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetActive(bool isEnable)
    {
        gameObject.SetActive(isEnable);
    }

    /// <summary>
    /// Last shown step and index; both start at -1, so the first call always passes the repeat
    /// check.
    /// </summary>
    int mTutorialStep = -1;
    int mIndex = -1;
    public void SetActive(int TutorialStep , int Index , System.Action Func = null , int type = 0 )
    {    
        // Only step and index are compared, so a repeat call that differs only in type or callback
        // is ignored.
        if ( (this.mTutorialStep == TutorialStep ) && (this.mIndex == Index ) )
        {
            // 同じ情報の場合、処理をスルー.
            return;
        }
        this.mTutorialStep = TutorialStep;
        this.mIndex = Index;

        gameObject.SetActive(true);
        // The window stays hidden until WindowActiveProc has waited out loading.
        this.Window.SetActive(false);

        if (this.TapArea) { this.TapArea.SetActive(false); }
        // メッセージ表示
        string MessageIndex = string.Format( "tut_m_{0:00}{1}{2:00}" , TutorialStep , type, Index );
        // The key packs step, type and index: step 3, type 0 and index 5 give "tut_m_03005".
        Dictionary<string, TutorialMessage> MessageList = Master.TutorialMessageGet.GetAll();
        if (MessageList.ContainsKey(MessageIndex))
        {
            TutorialMessage Message = MessageList[MessageIndex];

            // The mask appears at once, before the window, using the message's mask and picture
            // ids.
            SystemBase<TutorialFrameController>.Instance.SetActive(Message.mask_id,Message.pic_id);

            // Type 1 messages leave the lobby's window flag as it is; TapEvent clears the flag.
            if ( Message.type != 1 && SystemBase<LobbyTutorialSystem>.Instance != null )
            {
                SystemBase<LobbyTutorialSystem>.Instance.mIsWindowActive = true;
            }

        }
        else
        {
            Debug.Assert(false , string.Format( "TutorialMessageGet Error : {0}" , MessageIndex ) );
        }

        // The coroutine repeats the lookup and finishes setting up the window later.
        StartCoroutine(WindowActiveProc( TutorialStep, Index, type ,Func ) );
    }


    private IEnumerator WindowActiveProc( int TutorialStep, int Index , int type , System.Action Func )
    {
        // ローディングが終わるまでバトル負荷を考慮して待つ.
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Checked after each frame ends. The loop leaves on the first frame where
            // isLoadObjectEnable is false, and one more frame passes before the window shows.
            if (!SystemBase<LoaderSymbolController>.Instance.isLoadObjectEnable)
            {
                break;
            }
        }
        yield return new WaitForEndOfFrame();

        this.Window.SetActive(true);

        Debug.Log(string.Format("<color=yellow>Tutorial Window SetActive : tut_m_{0:00}{1}{2:00}</color>" , TutorialStep , type , Index)); 
        // メッセージ表示
        string MessageIndex = string.Format("tut_m_{0:00}{1}{2:00}", TutorialStep, type , Index);
        Dictionary<string, TutorialMessage> MessageList = Master.TutorialMessageGet.GetAll();
        if ( MessageList.ContainsKey(MessageIndex) )
        {
            TutorialMessage Message = MessageList[MessageIndex];
            if (this.Window && this.MessageLabel)
            {
                // メッセージ内容
                this.MessageLabel.text = Message.message;
            }

            // メッセージウィンドウ位置セット
            eWindowPos posId = (eWindowPos)System.Enum.ToObject(typeof(eWindowPos), Message.winpos);
            // winpos 0 maps to UP and 1 maps to DOWN. Any other number falls to the default branch
            // and uses the lower position.
            switch ( posId )
            {
                case eWindowPos.UP:
                    if(this.UpLocator && this.Window)
                    {
                        this.Window.transform.localPosition = this.UpLocator.transform.localPosition;
                    }
                    break;
                case eWindowPos.DOWN:
                default:
                    if( this.DownLocator && this.Window)
                    {
                        this.Window.transform.localPosition = this.DownLocator.transform.localPosition;
                    }
                    break;
            }

            // Arrows are skipped while the account's tutorial step is 1.
            if (Account.getTutorial.Step != 1)
            {
                SystemBase<TutorialFrameController>.Instance.SetActiveArrow(Message.mask_id, Message.tap_id);
            }

            // ここだけコールバック異常に注意！
            if (Func != null)
            {
                this.callback = Func;
            }

            // タップエリア
            if (Message.type == 1)
            {
                if (this.TapArea) { this.TapArea.SetActive(false); }
            }
            else
            {
                // Messages other than type 1 wait for a tap. If a battle exists, it stays paused
                // until TapEvent resumes it.
                if ( SystemBase<BattleSystem>.Instance != null )
                {
                    SystemBase<BattleSystem>.Instance.ReqPause(true);
                }

                if (this.TapArea) { this.TapArea.SetActive(true); }
                this.TapMode = true;
            }
        }
        else
        {
            Debug.Assert( false , string.Format("TutorialMessageGet Error : {0}" , MessageIndex ) );
        }

    }

    public bool GetActive()
    {
        return NGUITools.GetActive(gameObject);
    }

    public void TapEvent()
    {
        Debug.Log("<color=green>Tutorial Window Controller : </color>");

        this.TapMode = false;
        // In battle, a tap always resumes play and closes the window. The frame closes too if a
        // mask had opened it.
        if (SystemBase<BattleSystem>.Instance != null)
        {
            SystemBase<BattleSystem>.Instance.ReqPause(false);
            gameObject.SetActive(false);
            if (SystemBase<TutorialFrameController>.Instance.IsHide)
            {
                SystemBase<TutorialFrameController>.Instance.gameObject.SetActive(false);
            }
        }
        if(SystemBase<LobbyTutorialSystem>.Instance !=null)
        {
            SystemBase<LobbyTutorialSystem>.Instance.mIsWindowActive = false;
            // In the lobby, the window and frame close and the category resets to 0 only when the
            // current category's tutorial is marked read. Categories 7 and 8 both check the menu
            // tutorial. Otherwise the window stays active for the next message.
            if ((SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 8 && Account.isReaded(Define.eTutorialID.menu)) ||
                 (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 91 && Account.isReaded(Define.eTutorialID.story)) ||
                 (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 92 && Account.isReaded(Define.eTutorialID.hensei)) ||
                 (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 93 && Account.isReaded(Define.eTutorialID.shop)) ||
                 (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 94 && Account.isReaded(Define.eTutorialID.gasha)) ||
                 (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 95 && Account.isReaded(Define.eTutorialID.pvp23)) ||
                 (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 96 && Account.isReaded(Define.eTutorialID.pvp24)) ||
                 (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 7 && Account.isReaded(Define.eTutorialID.menu))
                 )
            {
                gameObject.SetActive(false);
                if (SystemBase<TutorialFrameController>.Instance.IsHide)
                {
                    SystemBase<TutorialFrameController>.Instance.gameObject.SetActive(false);
                }
                SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 0;
            }
        }

        if (this.callback != null)
        {
            this.callback();
            // Clearing after the call does not drop a callback set by a message opened inside it,
            // because WindowActiveProc stores that callback only after at least one frame has
            // passed.
            this.callback = null;
        }
    }

    public void InitSetting()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// One character's saved state, matched back to the character by object name.
    /// </summary>
    private class locationInfo
    {
        public string name;
        public Vector3 position;
        public Vector3 rotation;
        public int hitpoint;
    }

    private List<locationInfo> mCharacterList;
    public void memoryCharacterPosition()
    {
        // Replaces any earlier snapshot with the current players from PlList1, followed by the
        // enemies from EmList.
        this.mCharacterList.Clear();
        foreach (AppCharacter plChara in SystemBase<BattleSystem>.Instance.PlList1)
        {
            locationInfo info = new locationInfo()
            {
                name = plChara.name,
                position = plChara.transform.position,
                rotation = plChara.transform.eulerAngles,
                hitpoint = plChara.Status.HitPoint,
            };
            this.mCharacterList.Add(info);
        }
        foreach (AppCharacter emChara in SystemBase<BattleSystem>.Instance.EmList)
        {
            locationInfo info = new locationInfo()
            {
                name = emChara.name,
                position = emChara.transform.position,
                rotation = emChara.transform.eulerAngles,
                hitpoint = emChara.Status.HitPoint,
            };
            this.mCharacterList.Add(info);
        }
    }
    public void replaceCharacterPosition()
    {
        // Restores enemies first, then players, from the last snapshot. Each character takes the
        // first saved entry with its name, is revived if dead, and gets its position, rotation and
        // hit points back. A character with no saved entry keeps its current state.
        foreach(AppCharacter emChara in SystemBase<BattleSystem>.Instance.EmList)
        {
            foreach(locationInfo info in this.mCharacterList)
            {
                if (emChara.name == info.name)
                {
                    if (emChara.isDead())
                    {
                        emChara.ReviveEnemyCharaModel();
                    }
                    emChara.transform.position = info.position;
                    emChara.transform.eulerAngles = info.rotation;
                    emChara.Status.HitPoint = info.hitpoint;
                    break;
                }
            }
            // Every enemy, whether matched or not, is put back into the KAMAE animation.
            emChara.animReq(AnimBase.eANIMNO.KAMAE, 0.0f, false);
        }
        foreach(AppCharacter plChara in SystemBase<BattleSystem>.Instance.PlList1)
        {
            foreach (locationInfo info in this.mCharacterList)
            {
                if (plChara.name == info.name)
                {
                    if (plChara.isDead())
                    {
                        plChara.ReviveCharaModel();
                    }
                    plChara.transform.position = info.position;
                    plChara.transform.eulerAngles = info.rotation;
                    plChara.Status.HitPoint = info.hitpoint;
                    break;
                }
            }
        }
    }

}
