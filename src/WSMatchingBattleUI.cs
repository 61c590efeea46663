/*
 * Drives the chat buttons and speech balloons of a two-player matched battle. Each frame, Update
 * finds the child objects and picks a chat state from outside flags, the quest's matching flag and
 * the pause flag. It then counts down the balloon timers, acts on the state, and shows any message
 * handed in from the network. Slots 0 and 1 belong to the host side (playerA) and slots 2 and 3 to
 * the other side (playerB); a chara id n maps to slot n - 1. chat_state, select_id, chara_id and
 * host are static, so other code sets them to open the window or pick a message.
 */
using UnityEngine;
using UnityEngine.UI;

/*===============================================================================
                                class定義
===============================================================================*/
/////////BattleChatUI/////////
public class WSMatchingBattleUI :SystemBase<WSMatchingBattleUI>
{
	public enum ChatState{
		NORMAL,///何もない状態
		CHAT_OPEN,///チャット画面を開いた状態
		SELECT_MSG,///メッセージを選択した瞬間
		MSG_VIEW,///メッセージを表示してるとき
		TURN_UI_OFF,
		MY_TURN,
		OTHER_TURN,
		CHAT_UI_OFF,
		CHAT_UI_ON,
	}

	//通常処理時の状態
	public static ChatState chat_state = ChatState.NORMAL;

	/// <summary>
	/// Size of chat_button, chatmsg and timer. SetUp and EnableChatButton index slots 0 to 3
	/// directly.
	/// </summary>
	int ChatObjectCount = 4;
	
	GameObject ChatWindow;
	GameObject[] chat_button;
	GameObject[] chatmsg;
	//チャット選択
	public static int select_id;
	float[] timer;
	float startTime = 3.0f;
	
	/*-----------------------------------------------------------------------------
	                              変数宣言
	-----------------------------------------------------------------------------*/
	//チャット中のキャラクターのID
	public static int chara_id = 1;

	int openid;//チャットウィンドウを開いた人のcharaid

	//自キャラ・他キャラチェック
	public static bool host;

	///OtherChat用
	///受信したメッセージはRequestMsgをtrueにして渡すこと
	public int Send_Msg_Id = 0;//渡すチャットのid
	public int Send_Chara_Id = 0;//渡すcharaid
	public bool RequestMsg = false;//受け取り切り替え用
	public int Resp_Msg_Id = 0;//受け取るチャットのid
	public int Resp_Chara_Id = 0;//受け取るcharaid
	
	public bool PauseFlg = false;
	
	private bool pause = true;

	public bool UI_OFF_FLG = false;
	public bool UI_ON_FLG = false;

	void Start ()
	{
		chat_button=new GameObject[ChatObjectCount];
		chatmsg=new GameObject[ChatObjectCount];
		timer = new float[ChatObjectCount];
		
	}

	void Awake() {
		//Setで初期化したいものを登録
		InitSetting();
		 
	}
	
	// Update is called once per frame
	void Update() {
		// SetUp runs every frame, not once. It finds the objects again, hides the chat window and
		// hides the other side's buttons, so the window stays visible only in frames whose state
		// is CHAT_OPEN.
		if(SetUp()==false)return;

		if(UI_OFF_FLG){
			chat_state = ChatState.CHAT_UI_OFF;
		}

		// Later checks win. UI_ON_FLG overrides UI_OFF_FLG, and a missing quest, an unset matching
		// flag or an operating coop battle force CHAT_UI_OFF over both.
		if(UI_ON_FLG){
			chat_state = ChatState.CHAT_UI_ON;
		}
		if(Quest.getInstance() == null){
			chat_state = ChatState.CHAT_UI_OFF;
		}
		//マッチングフラグが有効でない場合
		else if(!Quest.getInstance().matchingflg){
			chat_state = ChatState.CHAT_UI_OFF;	
		}
		//Operateだった場合
		else if(WSCoopBattle.Instance != null && WSCoopBattle.Instance.mIsOperate){
			chat_state = ChatState.CHAT_UI_OFF;
		}

		EnableUI();
		
		EnableChatButton();
		BattleChatState();
		
		OtherChat();
	}
	
	void EnableUI()
	{
		// While paused, the state is held at CHAT_UI_OFF. Because pause starts true, the first
		// unpaused frame, and the first one after any pause, resets the state to NORMAL and drops
		// what Update chose just before.
		if(PauseFlg)
		{
			chat_state=ChatState.CHAT_UI_OFF;
			pause=true;
			return;
		}
		else
		{
			if(pause)
			{
				chat_state=ChatState.NORMAL;
				pause=false;
				
			}
		}
		return;
	}
	
	void EnableWaitWindow( bool enable ){
		//何もしない
		return;
	}


	
	void OtherChat(){
		
		// Takes one message per frame. If a second arrives before the next Update, its ids replace
		// the first and only the last one is shown.
		if(RequestMsg == false)return;
		MsgNo(Resp_Msg_Id,Resp_Chara_Id);
		RequestMsg = false;
		
	}

	
	void BattleChatState()
	{
		switch(chat_state){
		case ChatState.NORMAL:
			openid = -1;
			break;
		case ChatState.CHAT_OPEN:
			ChatWindow.SetActive(true);
			openid = WSMatchingBattleUI.chara_id;
			break;
		case ChatState.SELECT_MSG:
			// Update forces CHAT_UI_OFF when there is no quest, so this case runs only with a
			// quest instance. MsgNo shows the balloon locally and resets the state to NORMAL, so
			// each selection is sent once.
			openid = -1;
			/*Local*/ MsgNo(select_id, chara_id);
			/*Global*/ Send_Msg_Id = select_id;
			/*Global*/ Send_Chara_Id = chara_id;
			
			//マッチングフラグがオフならば送らない
			if(Quest.getInstance().matchingflg){
				WSCoopBattle.Instance.sendPatternChat(Send_Msg_Id, Send_Chara_Id);
			}
			
			ChatWindow.SetActive(false);

			break;
		case ChatState.MY_TURN:
			chat_state = ChatState.NORMAL;
			break;
		case ChatState.OTHER_TURN:
			chat_state = ChatState.NORMAL;
			break;
		case ChatState.TURN_UI_OFF:
			chat_state = ChatState.NORMAL;
			break;
		case ChatState.CHAT_UI_OFF:{
			// Unlike the turn states, CHAT_UI_OFF is not reset here, so the buttons stay hidden
			// until other code changes the state.
			for(int i = 0 ; i < chat_button.Length ; i++){
				chat_button[i].SetActive(false);
			}
			ChatWindow.SetActive(false);			
			}break;
		case ChatState.CHAT_UI_ON:{
				for(int i = 0 ; i < 2 ; i++){
					if(host)	chat_button[i].SetActive(true);
					else		chat_button[i+2].SetActive(true);
				}
			chat_state = ChatState.NORMAL;}
			break;
		}
		
	}
	
	void EnableChatButton()
	{
		/* --------- 0 --------- */
		int i = 0;
		// Each block handles one slot. Once the slot's balloon timer reaches zero, the balloon is
		// hidden. On the owning side only, the button comes back unless that slot's chara id (slot
		// + 1) opened the window.
		if( timer[i]<=0 ) {
			chatmsg[i].SetActive(false);
			if(host){
				if(openid==i+1)
					chat_button[i].SetActive(false);
				else
					chat_button[i].SetActive(true);
			}
		}else{
			timer[i] -= Time.deltaTime;//吹き出し表示タイマー
		}
		
		/* --------- 1 --------- */
		i = 1;
		if( timer[i]<=0 ) {
			chatmsg[i].SetActive(false);
			if(host){
				if(openid==i+1)
					chat_button[i].SetActive(false);
				else
					chat_button[i].SetActive(true);
			}
		}else{
			timer[i] -= Time.deltaTime;//吹き出し表示タイマー
		}
		
		/* --------- 2 --------- */
		i = 2;
		if( timer[i]<=0 ) {
			chatmsg[i].SetActive(false);
			if(!host) {
				if(openid==i+1)
					chat_button[i].SetActive(false);
				else
					chat_button[i].SetActive(true);
			}
		}else{
			timer[i] -= Time.deltaTime;//吹き出し表示タイマー
		}
		
		/* --------- 3 --------- */
		i = 3;
		if( timer[i]<=0 ) {
			chatmsg[i].SetActive(false);
			if(!host) {
				if(openid==i+1)
					chat_button[i].SetActive(false);
				else
					chat_button[i].SetActive(true);
			}
		}else{
			timer[i] -= Time.deltaTime;//吹き出し表示タイマー
		}
		
	}
	
	bool SetUp() {
		if(transform.FindChild("chat_parts/chat_window") == null)return false;
		{
			ChatWindow = transform.FindChild("chat_parts/chat_window").gameObject;
			
			ChatWindow.SetActive(false);
			for(int i=0;i<2;i++){
				int wk = i+1;
				// Numbers are padded to two digits, so i = 0 looks up chat_button_playerA_01.
				chat_button[i] = transform.FindChild("chat_parts/chat_button_playerA_"+wk.ToString().PadLeft(2,'0')).gameObject;
				if(!host) {
					chat_button[i].SetActive(false);
				}
			}
			for(int i=0;i<2;i++){
				int wk = i+1;
				chat_button[i+2] = transform.FindChild("chat_parts/chat_button_playerB_"+wk.ToString().PadLeft(2,'0')).gameObject;
				if(host) {
					chat_button[i+2].SetActive(false);
				}
			}

			for(int i=0;i<2;i++){
				int wk = i+1;
				chatmsg[i] = transform.FindChild("chat_parts/chat_balloon_playerA_"+wk.ToString().PadLeft(2,'0')).gameObject;
			}
			for(int i=0;i<2;i++){
				int wk = i+1;
				chatmsg[i+2] = transform.FindChild("chat_parts/chat_balloon_playerB_"+wk.ToString().PadLeft(2,'0')).gameObject;
			}
		}
		return true;
	}

	
	
	/// <summary>
	/// Example: id 3 with charaid 2 uses chatmsg[1] (playerA_02), hides balloon01 to balloon08,
	/// shows balloon03 and sets timer[1] to 3 seconds. A charaid outside 1 to 4 throws
	/// IndexOutOfRangeException.
	/// </summary>
	void MsgNo(int id,int charaid)
	{
		//指定したキャラの吹き出しを有効にする
		GameObject chatObj = chatmsg[charaid-1];
		
		string[] balloon = new string[]{ "", "clear_voice", "breakattack_voice", "finish_voice", "skill_voice", "hitpvp_voice", "damage_voice", "charge_voice", "dead_voice" };
		
		chatObj.SetActive(true);
		for(int i=1;i<balloon.Length;i++){
			string name = "balloon"+i.ToString().PadLeft(2,'0');
			GameObject ChatObject = chatObj.transform.FindChild(name).gameObject;
			ChatObject.SetActive(false);
		}
		
		GameObject SelectButton = chatObj.transform.FindChild("balloon"+id.ToString().PadLeft(2,'0')).gameObject;
		SelectButton.SetActive(true);
		
		timer[charaid - 1] = startTime; //吹き出しの表示時間を設定
		chat_state = ChatState.NORMAL;
	}

	public void InitSetting()
	{
	}
}
