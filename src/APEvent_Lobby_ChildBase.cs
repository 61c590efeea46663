/*
 * Provides the shared state switching used by all lobby button handlers. changeState resets the
 * quest filters and the interception hook, then moves the lobby's sub-state to the target type. If
 * the target belongs to a child screen that is not loaded yet, it changes to that child first
 * under a loading indicator and queues the final change until the lobby has settled. After the
 * switch it applies per-screen display fixes. Subclasses choose where Back and Back-to-Home lead
 * by overriding the two virtual methods, which also play the cancel sound.
 */
using System;
using System.Linq;

public class APEvent_Lobby_ChildBase : AttachPrefabEvent_Base
{
    /// <summary>
    /// Text of the last type passed to changeState, set before any other step of the switch.
    /// </summary>
    public static string	now_state	= null;

	/// <summary>
	/// Plays the cancel sound and returns the state Event_Select_Back changes to; subclasses
	/// override it to return a different state.
	/// </summary>
	protected virtual System.Type backState(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);

		NaviCharacterController.CharaLoadCancel = false;
		return typeof(LLState_Lobby);
	}
	/// <summary>
	/// True when an additional state of type t is loaded in the background frame.
	/// </summary>
	private static bool isInside( System.Type t )
	{
		ILocationLoaderOnState c = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( t );
		if( c == null ){
			return false;
		}
		return true;
	}
	protected virtual System.Type backStateToHome(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);

		NaviCharacterController.CharaLoadCancel = false;
		return typeof(LLState_Lobby_Home);
	}
	public static void changeState( System.Type t )
	{
		Debug.Log("change state >> {0}",t.ToString());
        now_state = t.ToString();
		// Both quest category selections are replaced with new empty lists, so a category chosen
		// on one screen does not carry over to the next.
		LoadJsons_QuestListTrn jtrn = ((UnityEngine.Component)LocationEntityBase<Lobby>.getInstance()).GetComponent<LoadJsons_QuestListTrn>() as LoadJsons_QuestListTrn;
		if( jtrn != null ) {
			jtrn.target_quest_data.categ = new QuestCategList();
		}
        APEvent_Lobby_Dungeon.current_categ = new QuestCategList();

		// Clearing the hook here means an interception set for one screen ends with any state
		// change.
		APEvent_Lobby.InterPredicate = null;
		string hundlestring = "Lobby.changeState." + t.ToString();
		{
			LLState_Lobby lobbystate = LocationEntityBase<BackGroundFrame>.getInstance().getStateInstance<LLState_Lobby>();
			// For a direct sub-state of the lobby this call completes the switch; the loop below
			// handles targets that belong to a child screen.
			lobbystate.changeSubState( t );
			// サブ状態にいる場合は、直接LLState_LobbyのchangeSubStateだけで遷移完了だが


			foreach( ILocationLoaderOnState c in lobbystate.subStateArray() )
			{
				// The child owns t but is not loaded: the call recurses to open the child first,
				// then queues the switch to t and stops scanning.
				if( c.subStateArray().Where(x => x.GetType() == t ).Count() > 0 && isInside( c.GetType() ) == false )
				{
					LoadBase.isLoading(true , hundlestring);
					changeState( c.GetType() );
					{

						// The hook waits for 7 polls, then for the lobby's progress to finish,
						// then for one tween time of frame time to pass, then for 17 more polls
						// before it returns true.
						int startwait	= 5;
						int	endwait		= 15;
						float attime	= LobbyMainPanelController.tween_movetime[0];

						Func<bool> hook =
						() => {
				            if( startwait-- < 0 )
                            {
                                if( LLState_Lobby.isProgressFinishAll() == true ) {
                                    if( (attime -= UnityEngine.Time.deltaTime) <= 0.0f )
					                {
						                if( endwait-- < 0 )
						                {
							                return true;
						                }
					                }
				                }
                            }
                            return false;
						}; 

						Action callback =
						() => {
							changeState( t );
							LoadBase.isLoading(false, hundlestring );
						};

						// The callback makes the second changeState call, which now finds the
						// child loaded, and turns off the loading indicator that was turned on
						// above.
						QueboxCollection.createQueboxAndAddQue(hundlestring , hook, callback);
					}						
					break;
				}

				// For a loaded child, the change is forwarded so a sub-state of that child can
				// switch too.
				if( isInside( c.GetType() ) )
				{
					c.changeSubState( t );
				}

            }
			
		}
		// An open purchase screen is also told about the new state.
		if( LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>() != null )
		{
			LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>().changeState( t );
		}

		// Hiding and then showing again makes the profile display refresh for the new screen.
		ParameterUserProfile.SetVisibilty(false);
		ParameterUserProfile.SetVisibilty(true);

		// カテゴリー表示の選択
		if( t == typeof( LLState_Lobby_Dungeon ) )
		{
			APEvent_Lobby_Dungeon.Event_Select_ChangeCategory();
		}

		//　連戦モードTOPだった場合ここで連戦モードRANKINGのボタンを非表示にする
		if( t == typeof(LLState_Lobby_Coop))
		{
			Debug.Log ("========================================== LLState_Lobby_Coop");
			if( APEvent_Lobby_Coop.listMainObject != null 
			&& APEvent_Lobby_Coop.listMainObject.ContainsKey( APEvent_Lobby_Coop.objectMainType.Main ) 
			&& APEvent_Lobby_Coop.listMainObject[APEvent_Lobby_Coop.objectMainType.Main] != null)
			{
				APEvent_Lobby_Coop.listMainObject[APEvent_Lobby_Coop.objectMainType.Main].SetActive(true);
			}
		}
		if( t == typeof( LLState_Lobby_Dungeon ) )
		{
			ScreenMaskController.setActive(true,"LLState_Lobby_Dungeon");
			// A kept screen's title runs its check again (the view sends it only when it is built): it lowers the mask.
			if( LobbyDungeonTitle.GetInstanse() != null )
			{
				LobbyDungeonTitle.GetInstanse().GuerrillaInfoCheck();
			}
		}

		if( t == typeof(LLState_Lobby_Gasha) )
		{
			LLState_Lobby_GachaResult gachaResult = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_GachaResult>();
			if (gachaResult != null)
			{
				gachaResult.RemoveLocation();
			}
		}
		
		// Footer back overrides set by one screen are cleared on every state change.
		LobbyFooterPartsController.SetBackBtnMethod( null, null );

        // 表示が不正になるので一時的に緋水晶を購入ボタンを消す処理を入れる
        if( ( t == typeof(LLState_Lobby_Shop) ) ||
            ( t == typeof(LLState_Purchase) )       ) {

            APEvent_Lobby.StoneTextB_SetActive( false );

        } else {
            APEvent_Lobby.StoneTextB_SetActive( true );
        }
	}

	/// <summary>
	/// Logs this handler's object and changes to whatever the possibly overridden backState
	/// returns.
	/// </summary>
	protected void Event_Select_Back()
	{
		Debug.Log( this );
		 changeState( backState() );
	}
	protected void Event_Select_BackToHome()
	{
		Debug.Log( this );
		 changeState( backStateToHome() );
	}
}
