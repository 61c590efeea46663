public class Quest : LocationDefault<Quest>
{
	// カテゴリ-パート/ステージ-ミッション のフォーマット.
	private static string stage_name_format = "{0}_{1:d3}_{2:d3}_{3:d3}";

	public int QuestInstanceID;

	// 試練/PvP の時には battleTableFormatId をランダムに 列をして使用する値。呼び出し側で設定する.
	public int stage_local_number = 0;

	// サブステージ定義用.
	public int stage_sub_number = 0;
	
	// 数値で定義された、ステージ番号.
	public int stage_number = 0;
	
	// カテゴリ.
	public int categ_number = 0;

/// <summary>
/// マッチング.
/// </summary>
	public bool matchingflg = false;
	public string vsid;
	public bool host = false;
	public string roomid;
	public uint MatchingId = 0;
	public CBASchLib.Room wsClient;
/// <summary>
/// マッチング.
/// </summary>
		
	public QuestCheckTelegram questtelegram {
		get { return mQuestCheckTelegram; }
		// Setting the telegram copies map, part and quest ids into the category, stage and
		// sub-stage numbers and takes over the matching fields. Set it before AutoComponentName or
		// the tutorial check runs.
		set {
			mQuestCheckTelegram = value;
			categ_number = value.mapid;
			stage_number = value.partid;
			stage_sub_number = value.questid;

/// <summary>
/// マッチング.
/// </summary>
			matchingflg = value.matchingflg;
			vsid = value.vsid;
			host = value.host;
			roomid = value.roomid;
			wsClient = value.wsClient;
			MatchingId = value.MatchingId;
/// <summary>
/// マッチング.
/// </summary>
		}
	}
	
	public Define.eGameMode gameMode {
		// Reads the stored telegram, so it depends on questtelegram having been set.
		get { return questtelegram.gamemode; }
	}

	// ゴーストモードか？.
	public bool isGhostMode {
		// Friend battles count as ghost mode here as well.
		get { return
				gameMode == Define.eGameMode.Pvp23Ghost | gameMode == Define.eGameMode.Pvp24Ghost | gameMode == Define.eGameMode.FriendBattle; }
	}
	public bool isPvpBoss {
		get{ return gameMode == Define.eGameMode.Pvp23Boss | gameMode == Define.eGameMode.Pvp24Boss; }
	}
	public bool is23PvpMode {
		get{ return gameMode == Define.eGameMode.Pvp23Ghost | gameMode == Define.eGameMode.Pvp23Boss; }
	}
	public bool is24PvpMode {
		get{ return gameMode == Define.eGameMode.Pvp24Ghost | gameMode == Define.eGameMode.Pvp24Boss; }
	}

	public TreasureBox treasureBoxList = new TreasureBox();
	public ChallengeQuest ChallengeQuestData = new ChallengeQuest();	//チャレンジクエストデータ.

	public Savedata_OtherSettings mSavedataOther = new Savedata_OtherSettings();

	public PlayLog	playlog = new PlayLog();

	/// <summary>
	/// 初めてのチュートリアルなのか.
	/// </summary>
	/// <returns><c>true</c>, if first tutorial stage was ised, <c>false</c> otherwise.</returns>
	public bool IsFirstTutorialStage(){
		// True only for category 1, stage 99 or Define.Tutorial_partId, and sub-stage 1.
		if( this.categ_number == 1 )
		{
			if( this.stage_number == 99 || this.stage_number == Define.Tutorial_partId )
			{
				if( this.stage_sub_number == 1 )
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 初めてのチュートリアルだったら、次のチュートリアル。
	/// </summary>
	/// <returns><c>true</c>, if first tutorial stage was ised, <c>false</c> otherwise.</returns>
	public bool IsSecondTutorialStage(){
		return false;
	}
	
	// コンポーネントネームを生成して返す.
	public override string AutoComponentName (){
		// In ghost mode the fourth field is the random battle area from battleTableSetting entry
		// "0" rather than the sub-stage, and stage_local_number keeps it. Otherwise
		// stage_local_number is reset to 0.
		if( isGhostMode )
		{
			// 流しレイド・PvPについては、ランダムに列を決定するので、この場では取得演算を実施しない.
			battleTableSetting a = ILoadJsonUserDefault<battleTableSetting>.GetInstance().Get( "0" );
			stage_local_number = a.battleAreaRnd;

			return string.Format( stage_name_format, this.name, categ_number, stage_number, stage_local_number );
		}else{
			stage_local_number = 0;
		}

		return string.Format( stage_name_format, this.name, categ_number, stage_number, stage_sub_number );
	}

/// <summary>
/// マッチング.
/// </summary>
	private QuestCheckTelegram mQuestCheckTelegram;

	/// <summary>The battle's tables load first; the stage (its name from the quest) loads once the quest is set.</summary>
	protected override bool DataBeforeContent { get { return true; } }
	protected override bool ContentReady() { return mQuestCheckTelegram != null; }

	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<Quest> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<Quest>;
	}

	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			// The Quest instance must exist on first access, since getInstance() is dereferenced
			// without a null check.
			if (_collection==null) {
				_collection = new LSUser_Quest<Quest> () {
					gameObject = LocationEntityBase<Quest>.getInstance().gameObject,
				};
			}
			return _collection;
		}
	}
}
