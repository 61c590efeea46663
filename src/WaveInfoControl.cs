/*
 * Shows the wave or ward number during battle by switching among six display groups under
 * anim_wave and setting their digit sprites. SetUp caches the groups and sprites once at start.
 * UpdateSprite then runs every frame, choosing the group from the quest's game mode and the
 * StepLoaderController step counters. Digits are drawn with sprites named "game_wave_N", one
 * sprite per decimal digit.
 */
using UnityEngine;

public class WaveInfoControl : UIControllBase {

	/// <summary>
	/// One value per display group; ModeSet shows exactly the matching one.
	/// </summary>
	private enum DigitMode{
		One,
		Two,
		Final,
		Pvp,
		PvpBoss,
		MockBattle
	}

	/// <summary>
	/// Digit slots in the two-digit groups: index 0 is the ones place, index 1 the tens.
	/// </summary>
	private const int NumSize = 2;
	
	private GameObject mOneDigit;
	private GameObject mTwoDigit;
	private GameObject mFinalDigit;

	private UISprite mOneDigitSprite;
	private UISprite[] mTwoDigitSprite;

	private GameObject mWardDigit;
	private UISprite[] mWardDigitSprite;

	private GameObject mLastWardDigit;
	private UISprite[] mLastWardDigitSprite;

	private GameObject mMockBattle;

	/// <summary>
	/// Write-only: activates the group matching the value and deactivates the rest; groups that are
	/// null are skipped.
	/// </summary>
	private DigitMode ModeSet{
		set{
			if(mOneDigit){
				if(value == DigitMode.One) {
					mOneDigit.SetActive(true);
				}else{
					mOneDigit.SetActive(false);
				}
			}
			if(mTwoDigit){
				if(value == DigitMode.Two){
					mTwoDigit.SetActive(true);
				}else{
					mTwoDigit.SetActive(false);
				}
			}
			if(mFinalDigit){
				if(value == DigitMode.Final){
					mFinalDigit.SetActive(true);
				}else{
					mFinalDigit.SetActive(false);
				}
			}
			if(mWardDigit) {
				if(value == DigitMode.Pvp) {
					mWardDigit.SetActive(true);
				}else{
					mWardDigit.SetActive(false);
				}
			}
			if(mLastWardDigit) {
				if(value == DigitMode.PvpBoss) {
					mLastWardDigit.SetActive(true);
				}else{
					mLastWardDigit.SetActive(false);
				}
			}
			if(mMockBattle){
				if(value == DigitMode.MockBattle) {
					mMockBattle.SetActive(true);
				}else{
					mMockBattle.SetActive(false);
				}
			}
		}
	}

	protected override void awakeControll ()
	{
	}

	protected override void startControll ()
	{
		SetUp();
	}

	protected override void updateControll ()
	{
		UpdateSprite();
	}

	protected override void destroyControll ()
	{

	}

	private void SetUp(){

		mOneDigit = gameObject.transform.Find( "anim_wave/wave_num_01").gameObject;
		if(mOneDigit == null){
			Debug.LogError("wave_num_01 not found");
		}

		mTwoDigit = gameObject.transform.Find( "anim_wave/wave_num_10").gameObject;
		if(mTwoDigit == null){
			Debug.LogError("wave_num_10 not found");
		}

		mFinalDigit = gameObject.transform.Find( "anim_wave/wave_num_last").gameObject;
		if(mFinalDigit == null){
			Debug.LogError("wave_num_last not found");
		}
				
		Transform root = mOneDigit.transform.Find("game_wave_num");
		mOneDigitSprite = root.GetComponent<UISprite>();
		if(mOneDigitSprite == null){
			Debug.LogError("game_wave_num not found");
		}




		Transform rootTwo1 = mTwoDigit.transform.Find("game_wave_num_01");
		Transform rootTwo2 = mTwoDigit.transform.Find("game_wave_num_10");

		// The _01 child fills slot 0 and the _10 child slot 1.
		mTwoDigitSprite = new UISprite[NumSize] {rootTwo1.GetComponent<UISprite>(), rootTwo2.GetComponent<UISprite>()};

		mOneDigit.SetActive(true);
		mTwoDigit.SetActive(false);
		mFinalDigit.SetActive(false);

		// Starts on the single-digit group showing wave 1, with sprites invisible until
		// UpdateSprite copies in the tween's alpha.
		mOneDigitSprite.spriteName = "game_wave_1";
		mTwoDigitSprite[0].alpha = 0f;
		mTwoDigitSprite[1].alpha = 0f;
		mOneDigitSprite.alpha = 0f;


		// PVP 長
		mWardDigit = gameObject.transform.Find("anim_wave/ward_num").gameObject;
		if(mWardDigit == null) {
			Debug.LogError("ward_num not found");
		}
		Transform rootWard01 = mWardDigit.transform.Find("game_wave_num_01");
		Transform rootWard02 = mWardDigit.transform.Find("game_wave_num_10");
		mWardDigitSprite = new UISprite[NumSize] {rootWard01.GetComponent<UISprite>(), rootWard02.GetComponent<UISprite>()};


		// PVP Boss
		mLastWardDigit = gameObject.transform.Find("anim_wave/last_ward_num").gameObject;
		if(mLastWardDigit == null) {
			Debug.LogError("last_ward_num not found");
		}
		Transform rootLastWard01 = mLastWardDigit.transform.Find("game_wave_num_01");
		Transform rootLastWard02 = mLastWardDigit.transform.Find("game_wave_num_10");
		mLastWardDigitSprite = new UISprite[NumSize] {rootLastWard01.GetComponent<UISprite>(), rootLastWard02.GetComponent<UISprite>()};

		Transform mock = gameObject.transform.Find("anim_wave/wave_num_mogi");
		// The mock battle group may be absent; ModeSet then leaves it out.
		if( mock ) {
			mMockBattle = mock.gameObject;
		}else{
			Debug.LogError("WaveInfoControl : wave_num_mogi not found");
		}
	}

	private void UpdateSprite(){
		// Friend battles show the mock battle group; other non-Raid modes show the ward number
		// from district_id; Raid shows the wave count.
		if(LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.FriendBattle) {
			ModeSet = DigitMode.MockBattle;
		}else
		if(LocationEntityBase<Quest>.getInstance().gameMode != Define.eGameMode.Raid) {
			// On the last step of a PvP boss quest the last-ward group replaces the plain ward
			// group.
			if(LocationEntityBase<Quest>.getInstance().isPvpBoss && StepLoaderController.instance.dataclass.max == StepLoaderController.instance.dataclass.current) {
				ModeSet = DigitMode.PvpBoss;
				int district_id = LocationEntityBase<Quest>.getInstance().questtelegram.district_id;
				// ichi holds district_id / 10 and juu district_id % 10, e.g. 23 gives slot 1
				// "game_wave_2" and slot 0 "game_wave_3"; for 7, ichi is 0 and slot 1 is hidden.
				int ichi = district_id/10;
				int juu = district_id%10;

				Transform tf = mTwoDigit.transform.Find("game_wave");
				if( ichi>0  ) {
					mLastWardDigitSprite[1].spriteName = string.Format("game_wave_{0}", ichi);
				}else{
					mLastWardDigitSprite[1].gameObject.SetActive(false);
				}
				mLastWardDigitSprite[0].spriteName = string.Format("game_wave_{0}", juu);
			}else{
				ModeSet = DigitMode.Pvp;
				int district_id = LocationEntityBase<Quest>.getInstance().questtelegram.district_id;
				int ichi = district_id/10;
				int juu = district_id%10;

				Transform tf = mTwoDigit.transform.Find("game_wave");
				if( ichi>0 ) {
					mWardDigitSprite[1].spriteName = string.Format("game_wave_{0}", ichi);
				}else{
					mWardDigitSprite[1].gameObject.SetActive(false);
				}
				mWardDigitSprite[0].spriteName = string.Format("game_wave_{0}", juu);
			}
		}else{
			// Reaching the last step shows the final-wave group whatever the count.
			if( StepLoaderController.instance.dataclass.max == StepLoaderController.instance.dataclass.current ){
				ModeSet = DigitMode.Final;
			}else{
				if(StepLoaderController.instance.dataclass.current > 9) {
					ModeSet = DigitMode.Two;
					// Capped at 99 because only NumSize (2) digits exist.
					int checkLimit = Mathf.Min(StepLoaderController.instance.dataclass.current, (int)Mathf.Pow(10, NumSize)-1);
					bool exist = false;
					// Walks from the tens place down; a zero digit is hidden only while no higher
					// digit has been shown, so 20 gives tens "game_wave_2" and ones "game_wave_0".
					for( int i=NumSize-1; i>=0; i-- ) {
						int targetDigit = checkLimit % (int)Mathf.Pow(10, i+1);
						targetDigit /= (int)Mathf.Pow(10, i);
						
						if(exist == false && targetDigit == 0) {
							mTwoDigitSprite[i].gameObject.SetActive(false);
							continue;
						}else{
							mTwoDigitSprite[i].gameObject.SetActive(true);
						}
						mTwoDigitSprite[i].spriteName = string.Format("game_wave_{0}", targetDigit);
						exist = true;


						Transform tf = mTwoDigit.transform.Find("game_wave");
						// Each digit copies, every frame, the alpha of the TweenAlpha on the
						// group's "game_wave" child, so the number fades with the label animation.
						mTwoDigitSprite[i].alpha = tf.GetComponent<TweenAlpha>().alpha;

					}
				}else{
					ModeSet = DigitMode.One;
					// The step maps straight to a sprite, e.g. step 4 shows game_wave_4.
					mOneDigitSprite.spriteName = string.Format("game_wave_{0}", StepLoaderController.instance.dataclass.current);

					Transform tf = mOneDigit.transform.Find("game_wave");
					mOneDigitSprite.alpha = tf.GetComponent<TweenAlpha>().alpha;
				}
			}
		}
	}

}
