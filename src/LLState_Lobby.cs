/*
 * Drives the lobby as a background-frame state that owns the Home sub-state and the tab
 * sub-states, and switches among them by type. Execute appends a load callback that hooks the
 * Lobby entity's OnLoaded. It then polls until every visible sub-state and the monster manager
 * report finished. Only after that does it send the default entry message and run the notice or
 * stored callback. The constructor can append a dialog offering the tutorial quest to that stored
 * callback. Back presses go to each active additive state except network loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// initialize loop
public class LLState_Lobby : LLState_Base<Lobby>
{
    /// <summary>
    /// Home is loaded first: callback2 assigns this list to additive_state_list once the Lobby
    /// entity has loaded.
    /// </summary>
    ILocationLoaderOnState[] awake_states = new ILocationLoaderOnState[]{
        new LLState_Lobby_Home( true ),
    };
    /// <summary>
    /// Tab sub-states are registered with the background frame only on demand, when
    /// changeLobbyState is asked for their type.
    /// </summary>
    ILocationLoaderOnState[] normal_states = new ILocationLoaderOnState[]{
        new LLState_Lobby_Dungeon	 ( true ),		
        new LLState_Lobby_Pvp		 ( true ),		
        new LLState_Lobby_Pvp24(true),		
        new LLState_Lobby_Friend	 ( true ),		
        new LLState_Lobby_Gasha		 ( true ),		
        new LLState_Lobby_Monster	 ( true ),		
        new LLState_Lobby_Shop		 ( true ),		
        new LLState_Lobby_Other		 ( true ),		
        new LLState_Lobby_Coop		 ( true ),		
    };

    ILocationLoaderOnState[] states
    {
        get
        {
            // Builds a new array on each access, Home first, but it holds the same state objects
            // as the two fields, so calls made through it reach the stored instances.
            return awake_states.Concat(normal_states).ToArray();
        }
    }
    /// <summary>
    /// Combines the caller's action and the tutorial-quest dialog; stays null if neither applies.
    /// </summary>
    private global::System.Action m_callback;

    /// <summary>
    /// Sent by name with SendMessage to the APEvent_Lobby component once loading completes, so it
    /// must match a method name on that component.
    /// </summary>
    public string default_state_call_method = "Event_Select_Home_Frist";

    private int callback_count = 0;
    /// <summary>
    /// Set in callback2 for three tutorial steps and read in callback3, which the queue runs later;
    /// cleared once the tutorial window is ready.
    /// </summary>
    private bool tutorial_on = false;

    public LLState_Lobby(global::System.Action action = null)
    {
        callback_count = 0;
        if (action != null)
        {
            m_callback = action;
            callback_count++;
        }
        // Applies only to a returning player who has not played the tutorial quest; += puts the
        // dialog after any caller action and also works when m_callback is still null.
        if (Account.getTutorial.login_in_awhile == true && Account.instance.isTutorialQuestPlayed == false)
        {
            m_callback += ()=>{
                // The message must split into at least four comma-separated parts: parts 0 and 1
                // go to the dialog, part 2 labels yes and part 3 labels no.
                string[] str_arr = Messages.get(LocationEntityBase<Lobby>.getInstance().transform, "APEvent_Lobby.Evemt_AWhile_To_TutorialQuest").Split(',');
                Dictionary<DialogController.selector, DialogController.Customize> c = new Dictionary<DialogController.selector, DialogController.Customize>();
                c.Add(DialogController.selector.no, new DialogController.Customize()
                {
                    text = str_arr[3],
                    action = () =>
                    {
                        DialogController.setActive(false, false);
                        Account.ResetLoginInAWhile();
                    }
                });
                c.Add(DialogController.selector.yes, new DialogController.Customize()
                {
                    text = str_arr[2],
                    action = () =>
                    {
                        DialogController.setActive(false, false);
                        Account.ResetLoginInAWhile();

                        // Handed to LLState_QuestCheck; it clears the character-load cancel flag
                        // and switches back to LLState_Lobby.
                        Action next_callback = () =>
                        {
                            NaviCharacterController.CharaLoadCancel = false;
                            APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby));
                        };
                        string str = String.Empty;
                        var bg = LocationEntityBase<BackGroundFrame>.getInstance().gameObject;
                        if( bg.GetComponent<LoadJsons_QuestListSub>() != null )
                        {
                            GameObject.Destroy( bg.GetComponent<LoadJsons_QuestListSub>() );
                        }
                        var tmp = bg.AddComponent<LoadJsons_QuestListSub>();
                        tmp.target_quest_data = new QuestDataCombine();
                        tmp.target_quest_data.categ = new QuestCategList();
                        tmp.target_quest_data.categ.type = 2;
                        Dictionary<string, QuestListSub> list = ILoadJsonUserDefault<QuestListSub>.GetInstance().GetAll();
                        // Tutorial map and part ids are compared as strings; with no match the
                        // quest name passed on stays empty.
                        var l = list.Where(q => { return q.Value.mapId == Define.Tutorial_mapId.ToString() && q.Value.partId == Define.Tutorial_partId.ToString(); });
                        if (l.Count() > 0)
                        {
                            str = l.First().Value.name;
                        }
                        BackGroundFrame.additive_state = new LLState_QuestCheck(Define.Tutorial_mapId, Define.Tutorial_partId, 1, null, str, APEvent_Lobby_Dungeon.current_deck, next_callback);
                    }
                });
                DialogController.setActive( new string[]{str_arr[0], str_arr[1]}, c);
            };
        }
    }


    public override ILocationLoaderOnState[] subStateArray() { return states; }
    public override void changeSubState(Type t) { changeLobbyState(t); }

    /// <summary>
    /// For the requested type, registers the state with the frame if it has no instance yet, makes
    /// it current and activates it with the profile and footer shown. Footer parts are shown only
    /// when it was already registered. Other registered states are deactivated and unregistered
    /// ones are left alone.
    /// </summary>
    public void changeLobbyState(Type t)
    {
        foreach (var state in states)
        {
            if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(state.GetType()) == null)
            {
                if (state.GetType() == t)
                {
                    BackGroundFrame.additive_state = state;
                    ParameterUserProfile.SetVisibilty(true);
                    LobbyFooterButtonController.SetVisibilty(true);
                    currentChildState = t;
                    state.callActive();
                }
            }
            else if (state.GetType() == t)
            {
                ParameterUserProfile.SetVisibilty(true);
                LobbyFooterButtonController.SetVisibilty(true);
                LobbyFooterPartsController.SetVisibilty(true);
                currentChildState = t;
                state.callActive();
            }
            else
            {
                state.callNonActive();
            }

        }
    }

    public static float callbak_waittime = 1.5f;
    /// <summary>
    /// Additive state types that OnBackButton never forwards the back press to.
    /// </summary>
    static List<Type> backbutton_safe_state = new List<Type> { typeof(LLState_LoadingOfNetwork) };
    /// <summary>
    /// True only if the Lobby entity exists and has finished, the frame's state is an
    /// LLState_Lobby, and every collected state with an active location reports a finished handler.
    /// Example: three visible and two finished gives 2 &lt; 3, so false; zero visible is also
    /// false.
    /// </summary>
    public static bool isProgressFinishAll()
    {
        if (LocationEntityBase<Lobby>.getInstance() == null) return false;
        if (!LocationEntityBase<Lobby>.getInstance().isProgressFinish) return false;

        // 子ステートがすべて読み込まれているか確認
        List<ILocationLoaderOnState> all_list = new List<ILocationLoaderOnState>();

        var x = LocationEntityBase<BackGroundFrame>.getInstance().state as LLState_Lobby;
        if (x != null)
        {
            var y = LocationEntityBase<BackGroundFrame>.getInstance().additive_state_collect;
            if ( y == null )
            {
                return false;
            }
            // Null entries and states whose registered instance has no active location object are
            // dropped.
            var z = y.Where(c =>
            {
                if (c == null) return false;
                ILocationLoaderOnState t = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(c.GetType());
                return (t != null && t.location_instance != null) ? t.location_instance.activeSelf : false;
            }).ToList();
            foreach (ILocationLoaderOnState a in z)
            {
                if(a.location_hundler != null)
                {
                    if (a.location_hundler.isProgressFinish == true)
                    {
                        all_list.Add(a);
                    }
                }
            }
            return (z.Count() <= 0) ? false : all_list.Count < z.Count() ? false: true;
        }
        return false;
    }
    /// <summary>
    /// Restores the NORMAL loader symbol that Execute switched to LONG, and clears the tutorial
    /// battle UI.
    /// </summary>
    public override void Close()
    {
        base.Close();
        LocationEntityBase<TutorialBattleUI>.ClearLocation();
        if (null != SystemBase<LoaderSymbolController>.Instance)
        {
            SystemBase<LoaderSymbolController>.Instance.UIType = LoaderSymbolController.eType.NORMAL;
        }
    }
    public override void Execute()
    {
        if (null != SystemBase<LoaderSymbolController>.Instance)
        {
            SystemBase<LoaderSymbolController>.Instance.UIType = LoaderSymbolController.eType.LONG;
        }
        // The same handle starts the loading flag here and ends it in callback2's poll, or at once
        // when no Lobby entity exists.
        var hundle = "LLState_Lobby.Execute.callback";
        this.callback += () =>
        {
            LoadBase.isLoading( true, hundle );

            // Runs after callback2's poll succeeds. It then picks one of four paths: nothing
            // during girl-select, the login notice if information is unread, running and clearing
            // m_callback, or the home voice.
            Action callback3 = () =>
            {
                Debug.Log("Execute.callback3   ... mask open");
                // 表示完了時の処理チェック
                APEvent_Lobby com2 = LocationEntityBase<BackGroundFrame>.getInstance().state.location_instance.GetComponentInChildren<APEvent_Lobby>();
                if (com2 != null)
                {
                    com2.SendMessage(this.default_state_call_method);
                }

                if (null != SystemBase<LoaderSymbolController>.Instance)
                {
                    SystemBase<LoaderSymbolController>.Instance.UIType = LoaderSymbolController.eType.NORMAL;
                }

                if (LocationEntityBase<Lobby>.getInstance() != null) LocationEntityBase<Lobby>.getInstance().CallLogSend();

                if (HomeTeamController.getInstance() != null) HomeTeamController.getInstance().InitViewReflesh();
                if (NaviCharacterController.getInstance() != null) NaviCharacterController.getInstance().InitViewReflesh(callback_count == 0);

                if (Account.getTutorial.Step == Account.TutorialStepType.GirlSelect) { }
                else if (!UrlDataGetter.IsReaded("information"))
                {
                    LLState_LoginNotice tmpN = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_LoginNotice>();
                    // The notice is added only if none is registered, and it receives m_callback
                    // instead of it running here.
                    if (tmpN == null) BackGroundFrame.additive_state = new LLState_LoginNotice(m_callback);
                }
                else if (m_callback != null)
                {
                    m_callback();
                    m_callback = null;
                }
                else
                {
                    APEvent_Lobby.call_HomeStateVoice();
                }
                if (tutorial_on)
                {
                    Action act = () =>
                    {
                        SystemBase<TutorialWindowController>.Instance.TutorialReady = true;
                        tutorial_on = false;
                    };
                    Func<bool> f = () =>
                    {
                        return SystemBase<TutorialWindowController>.Instance != null ? true : false;
                    };
                    // Waits in the queue until TutorialWindowController exists, then marks it
                    // ready; the symbol is named after this instance's hash code.
                    var symbol = this.GetHashCode() + ".tutorialWait";
                    QueboxCollection.createQueboxAndAddQue(symbol, f, act);
                }
            };

            // Becomes the Lobby entity's OnLoaded hook: registers Home, reloads owner profile and
            // monster data, then queues callback3 behind a poll.
            Action callback2 = () =>
            {
                var symbol = this.GetHashCode() + ".callback2";
                // The screen mask and loading flag stay on until lobby sub-states and monster
                // manager are both finished; a true result releases callback3.
                Func<bool> f = () =>
                {
                    bool progress_lobby = isProgressFinishAll();
                    bool progress_monster = (MonsterManager.isProgressFinish() == true);
                    bool b = progress_lobby && progress_monster;
                    ScreenMaskController.setActive(!b, hundle);
                    if (b == true)
                    {
                        LoadBase.isLoading(false, hundle);
                        Debug.Log("***************** LLState_Lobby load end ****************");
                    }
                    return b;
                };
                BackGroundFrame.additive_state_list = awake_states.ToList();
                OwnerProfileManager.Reload();
                MonsterManager.Reload();

                QueboxCollection.createQueboxAndAddQue(symbol, f, callback3);
                // These three tutorial steps load the tutorial battle UI and add a
                // LobbyTutorialSystem to the Lobby object.
                if (Account.getTutorial.Step == Account.TutorialStepType.GirlSelect || Account.getTutorial.Step == Account.TutorialStepType.TrainingBattle || Account.getTutorial.Step == Account.TutorialStepType.FinalCamp)
                {
                    Action readyaction = () => { };
                    LocationEntityBase<TutorialBattleUI>.LoadLocation(readyaction);
                    LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LobbyTutorialSystem>();
                    tutorial_on = true;
                }
            };

            if (LocationEntityBase<Lobby>.getInstance() != null)
            {
                LocationEntityBase<Lobby>.getInstance().OnLoaded = callback2;
            }
            else
            {
                // Without a Lobby entity there is no OnLoaded hook to set, so loading is cleared
                // straight away.
                LoadBase.isLoading(false, hundle);
            }
        };
        base.Execute();
    }
    private static Type lobby_default_state
    {
        get
        {
            return typeof(LLState_Lobby_Home);
        }
    }
    public override void OnBackButton()
    {
        if (SystemBase<TutorialWindowController>.Instance != null && SystemBase<TutorialWindowController>.Instance.GetActive() == true)
            return;

        List<Type> lists = new List<Type>();
        List<ILocationLoaderOnState> disturbance_list = new List<ILocationLoaderOnState>();
        // Iterates over a copied list, so changes to the frame's collection made by the handlers
        // do not alter which states are visited.
        disturbance_list.AddRange(LocationEntityBase<BackGroundFrame>.getInstance().additive_state_collect.ToArray());
        foreach (var e in disturbance_list)
        {
            if (backbutton_safe_state.Contains(e.GetType()))
            {
            }
            else
            {
                Debug.Log("lobby.OnBackButton @ {0}", e);
                lists.Add(e.GetType());
                // Only currently active states receive the press.
                if (e.isActive() == true)
                {
                    Debug.Log("lobby.OnBackButton Active @ {0}", e);
                    e.OnBackButton();
                }
            }
        }
    }
}
