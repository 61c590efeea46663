/*
 * Runs a debug menu of UIToggle switches for battles. Update retries initLoad each frame until
 * every menu toggle under this object is found, then hides the menu and primes the Dip Start
 * toggle. After that, updateDipSwitch opens or closes the menu from that toggle, and
 * updateDebugMenu, only while the menu is open, copies toggle changes into BattleSystem's debug
 * flags, playing se_Click for each change. The static mInstance set in Awake is both the object
 * initLoad searches and what getInstance returns.
 */
using UnityEngine;
public class DebugBattleUIControl : MonoBehaviour {
private static DebugBattleUIControl mInstance;
private UIToggle mLockButton;
private bool mbLockState;
private bool mbLoadEnd;
private UIToggle mToggleDipOn;
private bool mbDipStart;
private UIToggle mToggleDebugWin;
private UIToggle mToggleDebugLose;
private UIToggle mToggleZakoGenocide;
private UIToggle mToggleSkillUseOk;
private UIToggle mToggleEndressMyTurn;
private UIToggle mToggleNoDeath;
private UIToggle mToggleNextTurn;
private UIToggle mToggleNoEnemyTurn;
private UIToggle mToggleFullCare;
private UIToggle mToggleDyingAll;
private UIToggle mToggleBoxNeverBroken;
private UIToggle mToggleHellMode;
	/// <summary>
	/// Returns the component whose Awake ran last, or null before any Awake or after OnDestroy has
	/// cleared it.
	/// </summary>
	public static DebugBattleUIControl getInstance()
	{
		return mInstance;
	}

	private void OnDestroy()
	{
		mInstance = null;
	}

	private void Awake()
	{
		mInstance = this;
	}



	/// <summary>
	/// Transform.Find matches a child by name or path, so each toggle must sit under this object
	/// with exactly that name. A missing child leaves its field null, and the next frame's Update
	/// calls this again, reassigning every field already found.
	/// </summary>
	void initLoad() {
		Transform degBugMenuTransform = mInstance.gameObject.transform.Find("Dip Start");
		if(degBugMenuTransform){
			mToggleDipOn = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("Debug Win");
		if(degBugMenuTransform){
			mToggleDebugWin = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("Debug Lose");
		if(degBugMenuTransform){
			mToggleDebugLose = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("Zako Genocide");
		if(degBugMenuTransform){
			mToggleZakoGenocide = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("Skill UseOk");
		if(degBugMenuTransform){
			mToggleSkillUseOk = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("EndressMyTurn");
		if(degBugMenuTransform){
			mToggleEndressMyTurn = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("No Death");
		if(degBugMenuTransform){
			mToggleNoDeath = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("Next Turn");
		if(degBugMenuTransform){
			mToggleNextTurn = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("No EnemyTurn");
		if(degBugMenuTransform){
			mToggleNoEnemyTurn = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("Full Care");
		if(degBugMenuTransform){
			mToggleFullCare = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("Dying All");
		if(degBugMenuTransform){
			mToggleDyingAll = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("BoxNeverBroken");
		if(degBugMenuTransform){
			mToggleBoxNeverBroken = degBugMenuTransform.GetComponent<UIToggle>();
		}
		
		degBugMenuTransform = mInstance.gameObject.transform.Find("Hell Mode");
		if(degBugMenuTransform){
			mToggleHellMode = degBugMenuTransform.GetComponent<UIToggle>();
		}
	} 
	
	/// <summary>
	/// True only when all twelve menu toggles are found; the Dip Start toggle is not part of this
	/// check.
	/// </summary>
	private bool isCheckLoad {
		get {
			if(mToggleDebugWin == null)			return false;
			if(mToggleDebugLose == null)			return false;
			if(mToggleZakoGenocide == null)			return false;
			if(mToggleSkillUseOk == null)			return false;
			if(mToggleEndressMyTurn == null)			return false;
			if(mToggleNoDeath == null)			return false;
			if(mToggleNextTurn == null)			return false;
			if(mToggleNoEnemyTurn == null)			return false;
			if(mToggleFullCare == null)			return false;
			if(mToggleDyingAll == null)			return false;
			if(mToggleBoxNeverBroken == null)			return false;
			if(mToggleHellMode == null)			return false;
			
			return true;
		}
	}
	/// <summary>
	/// isCheckLoad splits loading from running: frames spent loading never touch BattleSystem, and
	/// the frame that completes the load only sets up the closed state, so toggle handling starts
	/// on the following frame.
	/// </summary>
	private void Update()
	{		
		if(!isCheckLoad)
		{
			initLoad();
			
			if(isCheckLoad)
			{
				dipMenuDraw(false);
				// The closed state pairs mbDipStart false with a checked Dip Start toggle; the two
				// are kept opposite, and updateDipSwitch treats them becoming equal as a click.
				mbDipStart = false;
				mToggleDipOn.value = !mbDipStart;
			}
		}else {
			updateDipSwitch();
			updateDebugMenu();
		}
	}
	
	public void SetDraw(bool isDraw)
	{		
	
	}
	
	private void dipMenuDraw(bool isDraw) {
		mToggleDebugWin.gameObject.SetActive(isDraw);
		mToggleDebugLose.gameObject.SetActive(isDraw);
		mToggleZakoGenocide.gameObject.SetActive(isDraw);
		mToggleSkillUseOk.gameObject.SetActive(isDraw);
		mToggleEndressMyTurn.gameObject.SetActive(isDraw);
		mToggleNoDeath.gameObject.SetActive(isDraw);
		mToggleNextTurn.gameObject.SetActive(isDraw);
		mToggleNoEnemyTurn.gameObject.SetActive(isDraw);
		mToggleFullCare.gameObject.SetActive(isDraw);
		mToggleDyingAll.gameObject.SetActive(isDraw);
		mToggleBoxNeverBroken.gameObject.SetActive(isDraw);
		mToggleHellMode.gameObject.SetActive(isDraw);
	}

	/// <summary>
	/// The switch is inverted: unchecked means open. After load the toggle is true and mbDipStart
	/// false; a click makes the toggle false, equal to mbDipStart, so mbDipStart becomes true and
	/// the menu shows. The next click makes it true, equal again, so mbDipStart becomes false and
	/// the menu hides. Nothing happens while the Dip Start object's own active flag is off.
	/// </summary>
	void updateDipSwitch() {
		if(mToggleDipOn.gameObject.activeSelf && mToggleDipOn.value == mbDipStart)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
			mbDipStart = !mToggleDipOn.value;
			dipMenuDraw(mbDipStart);
		}
	}
	
	/// <summary>
	/// Nothing here runs unless the Dip Start object is active and the menu is open, so toggle
	/// states are read only on frames where both hold.
	/// </summary>
	void updateDebugMenu() {
		if(mToggleDipOn.gameObject.activeSelf && mbDipStart)
		{
			// The first six checks are one-shot requests that fire only when both the toggle and
			// the BattleSystem flag read false: the flag is set true and the toggle is forced back
			// on. While the flag stays true, an unchecked toggle does nothing, so a request can
			// fire again only after the flag reads false once more.
			if((mToggleDebugWin.value == SystemBase<BattleSystem>.Instance.mDebugWin) && !mToggleDebugWin.value)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugWin = true;
				mToggleDebugWin.value = true;
			}
				
			if((mToggleDebugLose.value == SystemBase<BattleSystem>.Instance.mDebugLose) && !mToggleDebugLose.value)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugLose = true;
				mToggleDebugLose.value = true;
			}
			
			if((mToggleZakoGenocide.value == SystemBase<BattleSystem>.Instance.mDebugZakoAllKill) && !mToggleZakoGenocide.value)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugZakoAllKill = true;
				mToggleZakoGenocide.value = true;
			}
			
			if(mToggleFullCare.value == SystemBase<BattleSystem>.Instance.mDebugFullCare  && !mToggleFullCare.value)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugFullCare = true;
				mToggleFullCare.value = true;
			}
			
			if(mToggleDyingAll.value == SystemBase<BattleSystem>.Instance.mDebugDying && !mToggleDyingAll.value)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugDying = true;
				mToggleDyingAll.value = true;
			}

			if(mToggleNextTurn.value == SystemBase<BattleSystem>.Instance.mDebugNextTurn   && !mToggleNextTurn.value)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugNextTurn = true;
				mToggleNextTurn.value = true;
			}

			// The last six checks keep each flag equal to the inverse of its toggle: whenever the
			// two match they are out of step, so the flag is set to !value. Example: toggle true
			// and flag false do nothing; unchecking makes both false, so the flag becomes true. If
			// they already match when the menu opens, this syncs and plays the click on that first
			// frame.
			if(mToggleSkillUseOk.value == SystemBase<BattleSystem>.Instance.mForceSkillOk)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mForceSkillOk = !mToggleSkillUseOk.value;
			}
			if(mToggleEndressMyTurn.value == SystemBase<BattleSystem>.Instance.mDebugEndlessMyTurn)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugEndlessMyTurn = !mToggleEndressMyTurn.value;
			}
			if(mToggleNoDeath.value == SystemBase<BattleSystem>.Instance.mDebugNoDeath)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugNoDeath = !mToggleNoDeath.value;
			}
			if(mToggleNoEnemyTurn.value == SystemBase<BattleSystem>.Instance.mDebugNoEnemyTurn)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugNoEnemyTurn = !mToggleNoEnemyTurn.value;
			}
			if(mToggleBoxNeverBroken.value == SystemBase<BattleSystem>.Instance.mDebugBoxNeverBroken)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugBoxNeverBroken = !mToggleBoxNeverBroken.value;
			}
			if(mToggleHellMode.value == SystemBase<BattleSystem>.Instance.mDebugHellMode)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click", null);
				SystemBase<BattleSystem>.Instance.mDebugHellMode = !mToggleHellMode.value;
			}
		}
	}	

}
