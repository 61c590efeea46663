/*
 * Each class here carries out one kind of step in a VSequence scene, and every one is built from a
 * MonoBehaviour and a UriElement. View is a coroutine that does the step's work, postVALVORIA runs
 * once its prefab has loaded, and isFinish says whether the step is done. Some steps finish as
 * soon as View returns. Others keep a moved flag that an AttachSequenceHundle callback or the end
 * of a coroutine sets, or compare elapsed time, or wait for the inherited touched flag. The
 * element supplies targets, times, positions and alpha values, and getCharacter resolves the
 * target objects.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

/// <summary>
/// Tweens the target's scale, position and alpha to the element's values over seq_time. The step
/// finishes only when the tween reports completion, or at once when there is no target.
/// </summary>
public class SequenceHundleAction : ISequenceHundle
{
	/// <summary>
	/// Only the tween callback or the missing-target branch sets this, and nothing here resets it.
	/// </summary>
	public bool moved = false;

	public SequenceHundleAction(MonoBehaviour from, UriElement item) : base(from, item)
	{

	}
	/// <summary>
	/// Nothing needs to change after the prefab loads, so the step returns itself unchanged.
	/// </summary>
	public override ISequenceHundle postVALVORIA (ILoadPrefabsDecorator valvoria)
	{
		return this;
	}

	public override void close ()
	{
		
	}
	public override bool isFinish ()
	{
		return moved;
	}

	public override IEnumerator View ()
	{
		GameObject _target = getCharacter (element);
		if (_target != null) {
			// moved becomes true through the tween callback, or at once when there is no target.
			AttachSequenceHundle action_hundler = _target.AddComponent<AttachSequenceHundle>();
			action_hundler.callback += () => {
				this.moved = true;
			};
			// The last argument is the callback method name tied to the component added above,
			// which is how the tween's end reaches the lambda that sets moved.
			NGUIUtil_TweenController.Begin (new NGUIUtil_TweenController.Setting () {
				time = element.seq_time,
				scale = element.scale,
				pos = element.position,
				target = _target,
				easetypes = new iTween.EaseType[]{ iTween.EaseType.easeInOutQuart },
				alpha = element.alpha,
				alpha_target = _target,
			}, AttachSequenceHundle.callback_methodname);
		} else {
			this.moved = true;
		}
		yield break;
	}
}


/// <summary>
/// Recolours a character card at once and finishes straight away, so the colour change needs no
/// waiting.
/// </summary>
public class SequenceHundleActive : ISequenceHundle {
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}

	public SequenceHundleActive(MonoBehaviour from, UriElement item) : base(from, item){

	}
	public override void close(){
		
	}
	public override bool isFinish(){
		return true;
	}

	public override IEnumerator View() {
		var _target = getCharacter (element);
		var mytype = getSeq (element);
		// Any value but rest restores full colour; rest dims the chara widget to 40%.
		if (mytype != act.rest) {
			active (_target);
		} else {
			rest(_target);
		}
		yield break;
	}
	/// <summary>
	/// Needs the target to have a cardbase child that holds a chara child with a UIWidget,
	/// otherwise the lookup chain throws.
	/// </summary>
	void active(GameObject tgt){
		var target = tgt.transform
			.FindChild ("cardbase")
			.gameObject.transform.FindChild ("chara")
			.GetComponent<UIWidget> ();
		target.color = new Color (1,1,1);
	}
	
	void rest(GameObject tgt){
		var target = tgt.transform
			.FindChild ("cardbase")
			.gameObject.transform.FindChild ("chara")
			.GetComponent<UIWidget> ();
		target.color = new Color (0.4f,0.4f,0.4f) ;
	}

}

/// <summary>
/// All its work happens in postVALVORIA after the prefab loads, so View is empty and the step
/// finishes at once.
/// </summary>
public class SequenceHundleAttach : ISequenceHundle {
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		// Registers the loaded prefab as the chara for later steps to find.
		setCharaceter (chara_categ.chara, valvoria.element, valvoria.newpref);

		return this;
	}

	public SequenceHundleAttach(MonoBehaviour from, UriElement item) : base(from, item){
		
	}
	public override void close(){
		
	}
	public override bool isFinish(){
		return true;
	}

	public override IEnumerator View() {
		yield break;
	}
}

/// <summary>
/// Does nothing and finishes at once.
/// </summary>
public class SequenceHundleDefault : ISequenceHundle{
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}

	public SequenceHundleDefault(MonoBehaviour from, UriElement item) : base(from, item){
		
	}
	public override void close(){
		
	}
	public override bool isFinish(){
		return true;
	}

	public override IEnumerator View() {
		yield break;
	}
}
/// <summary>
/// Ends the VSequence state and queues the mask fade-out, then finishes at once without waiting for
/// the fade.
/// </summary>
public class SequenceHundleExit : ISequenceHundle {
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}
	
	public SequenceHundleExit(MonoBehaviour from, UriElement item) : base(from, item){
		
	}
	public override void close(){
		
	}
	public override bool isFinish(){
		return true;
	}

	public override IEnumerator View() {
		// The fade-out is queued until the VSequence instance is gone, so the mask lifts only
		// after the scene has ended.
		LLState_VSequence.callStateEnd ();
		// This name keys the queue entry and appears in the log line when the queued action runs.
		string quename = "SequenceHundleExit.toFadeout";
		var isFinish = new Func<bool>(() =>{
			return LocationEntityBase<VSequence>.getInstance () == null;
		});
		var e = new Action(() => {
			Debug.Log ("call to {0}", quename);
			SequenceHundleFade.OutMask ();
		});
		QueboxCollection.createQueboxAndAddQue (quename, isFinish, e);
		yield break;
	}
}

/// <summary>
/// Fades the shared one-time mask in or out over seq_time and finishes when the mask manager fires
/// the handler's event.
/// </summary>
public class SequenceHundleFade : ISequenceHundle {

	public bool moved = false;
	public SequenceHundleFade(MonoBehaviour from, UriElement item) : base(from, item){
		
	}
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}
	
	public override void close(){
		
	}
	public override bool isFinish(){
		return moved;
	}

	public override IEnumerator View() {
		// Needs a live VSequence instance, and the handler component is added to its game object
		// on every call.
		GameObject _target = LocationEntityBase<VSequence> .getInstance ().gameObject;
		AttachSequenceHundle action_hundler = _target.AddComponent<AttachSequenceHundle>();
		action_hundler.callback += () => {
			this.moved = true;
		};
		// Wraps the handler's callback method so the mask manager can invoke it when the fade
		// ends, which sets moved.
		var setevent = new EventDelegate (action_hundler, AttachSequenceHundle.callback_methodname);
		Debug.Log ("set mask ...{0}", element.seq);
		var mytype = getSeq (element);
		// Every seq value other than fadeout fades in.
		if (mytype != act.fadeout) {
			InMask (element.seq_time,setevent);
		} else {
			OutMask (element.seq_time,setevent);
		}

		yield break;
	}
	
	/// <summary>
	/// Both helpers key the mask by typeof(SequenceHundleFade), so every caller shares one mask.
	/// The defaults give an instant fade with no completion event, which is how Exit calls OutMask.
	/// </summary>
	public static void OutMask(float time=0f,EventDelegate setevent =null) 
	{
		OneTimeMaskManager.OutMask (typeof(SequenceHundleFade),time,setevent);
	}
	
	public static void InMask(float time=0f,EventDelegate setevent =null) 
	{
		OneTimeMaskManager.InMask (typeof(SequenceHundleFade),time,setevent);
	}
}

/// <summary>
/// Turns a blink on or off on the target. The step finishes at once, so a started blink keeps
/// running into later steps.
/// </summary>
public class SequenceHundleFlash : ISequenceHundle {
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}
	
	public SequenceHundleFlash(MonoBehaviour from, UriElement item) : base(from, item){
		
	}
	public override void close(){
		
	}
	public override bool isFinish(){
		return true;
	}

	public override IEnumerator View() {
		GameObject _target = getCharacter (element);
		// The alpha tween is added disabled on first use so the enabled test below picks the
		// ping-pong branch.
		if(!(bool)_target.GetComponent<TweenAlpha>()){
			_target.AddComponent<TweenAlpha>();
			_target.GetComponent<TweenAlpha>().enabled = false;
		}
		// Toggles: a first Flash starts a ping-pong blink, the next Flash on the same target snaps
		// alpha to 0 and stops it.
		if(!_target.GetComponent<TweenAlpha>().enabled){
			var tw = TweenAlpha.Begin(_target, element.seq_time, element.alpha);
			//ちらつかせる.
			tw.style = UITweener.Style.PingPong;
		}else{
			var tw = TweenAlpha.Begin(_target, 0, 0);
			tw.style = UITweener.Style.Once;
			_target.GetComponent<TweenAlpha>().enabled = false;
		}
		yield break;
	}
}

/// <summary>
/// Closes the sequence under a mask: it fades in, calls call_Sequence_Close, waits on progress,
/// then calls toExit.
/// </summary>
public class SequenceHundleSetupClose : ISequenceHundle {
	public bool moved = false;
	public SequenceHundleSetupClose(MonoBehaviour from, UriElement item) : base(from, item){
		
	}
	/// <summary>
	/// These times are static, so a change affects every instance and every later step.
	/// </summary>
	public static float mask_actiontime = 1.5f;
	public static float mask_actiontime2 = 0.2f;
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}
	
	public override void close(){
		
	}
	public override bool isFinish(){
		return moved;
	}

	public override IEnumerator View() {
		Debug.Log("Sequence . setup...{0}",getSeq(element));
		var loop = new TryLoop ();
		// Counted before the close call, so any growth in ProgressList afterwards can be told
		// apart from entries already there.
		var before_count = LocationEntityBase<VSequence> .getInstance ().ProgressList.Count;
		var _fadetime = new List<float> () ;
		
		// Both delegates start with only a log line, and the work added with += runs after that
		// line.
		var	_execute =	new Action (()=>{
			Debug.Log("setup.callback.execute !");
			
			
		});
		var	_postact =	new Action(()=>{
			Debug.Log("setup.postact.execute !");
		});
		_fadetime =	new List<float>(){mask_actiontime,mask_actiontime2,};
		_execute	+=	() => {
			call_Sequence_Close();
		};
		_postact	+=	() => {
			ISequenceHundle.toExit();
		};
		// Fade in over 1.5s, close the sequence under the mask, wait for progress, then exit.
		ISequenceHundle.toFadein(_fadetime[0]);
		yield return new WaitForSeconds(_fadetime[0]);
		_execute.Invoke();

		// Lets one frame pass after the close call before the progress check starts.
		yield return true;
		// The condition holds while VSequence reports progress unfinished and ProgressList has
		// grown past before_count. TryLoop.Next is given this check and decides whether the loop
		// yields another frame.
		loop.setMethod (()=>{
			return !LocationEntityBase<VSequence> .getInstance ().isProgressFinish 
						& (before_count < LocationEntityBase<VSequence> .getInstance ().ProgressList.Count) == true;
						
		});
		while (loop.Next ()) {
			yield return true;
		}
		
		
		_postact.Invoke ();
		this.moved = true;
		yield break;
	}

}
/// <summary>
/// Runs the same steps as SetupClose but calls call_Sequence_Initialize, and it ends with a
/// fade-out of the mask instead of an exit.
/// </summary>
public class SequenceHundleSetupInitialize : ISequenceHundle {
	public bool moved = false;
	public SequenceHundleSetupInitialize(MonoBehaviour from, UriElement item) : base(from, item){
		
	}
	public static float mask_actiontime = 1.5f;
	public static float mask_actiontime2 = 0.2f;
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}
	
	public override void close(){
		
	}
	public override bool isFinish(){
		return moved;
	}
	
	public override IEnumerator View() {
		Debug.Log("Sequence . setup...{0}",getSeq(element));
		var loop = new TryLoop ();
		var before_count = LocationEntityBase<VSequence> .getInstance ().ProgressList.Count;
		var _fadetime = new List<float> () ;
		
		var	_execute =	new Action (()=>{
			Debug.Log("setup.callback.execute !");

		});
		var	_postact =	new Action(()=>{
			Debug.Log("setup.postact.execute !");
		});
		// Index 0 is the fade-in time and index 1 the fade-out time, giving 0.2s then 1.5s with
		// the default values.
		_fadetime =	new List<float>(){mask_actiontime2,mask_actiontime,};
		_execute	+=	() => {
			call_Sequence_Initialize();
		};
		
		// Nothing runs after progress settles except the log line.
		_postact	+=	() => {
		};
		// Same order as SetupClose with the times swapped: 0.2s fade in, then 1.5s fade out once
		// progress settles.
		ISequenceHundle.toFadein(_fadetime[0]);
		yield return new WaitForSeconds(_fadetime[0]);
		_execute.Invoke();
		
		yield return true;
		loop.setMethod (()=>{
			return !LocationEntityBase<VSequence> .getInstance ().isProgressFinish 
				& (before_count < LocationEntityBase<VSequence> .getInstance ().ProgressList.Count) == true;
		});
		while (loop.Next ()) {
			yield return true;
		}
		_postact.Invoke ();
		ISequenceHundle.toFadeout(_fadetime[1]);
		yield return new WaitForSeconds(_fadetime[1]);
		this.moved = true;
		yield break;
	}
	
}

/// <summary>
/// Shakes the target with the element's settings and finishes when the shake's callback fires, or
/// at once when there is no target.
/// </summary>
public class SequenceHundleShake : ISequenceHundle {
	public bool moved = false;
	public SequenceHundleShake(MonoBehaviour from, UriElement item) : base(from, item){

	}

	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}
	
	public override void close(){
		
	}
	public override bool isFinish(){
		return moved;
	}

	public override IEnumerator View() {
		GameObject _target = getCharacter (element);
		if (_target != null) {
			AttachSequenceHundle shake_hundler = _target.AddComponent<AttachSequenceHundle>();
			shake_hundler.callback += () => {
				this.moved = true;
			};
			NGUIUtil_TweenController.BeginShake(new NGUIUtil_TweenController.Setting() {
				time = element.seq_time,
				scale = element.scale,
				pos = element.position / 100,
				target = _target,
				easetypes = new iTween.EaseType[]{ iTween.EaseType.easeInOutQuart ,}
			}, AttachSequenceHundle.callback_methodname);
		} else {
			this.moved = true;
		}
		yield break;
	}
}
/// <summary>
/// Holds one parsed message line. The text step also stores each one in the log panel's collection.
/// </summary>
public class SequenceMessageBox{
	public string user;
	public string message;
}
/// <summary>
/// Types out one message line a character at a time and waits for a tap before the step finishes.
/// </summary>
public class SequenceHundleText : ISequenceHundle {
	/// <summary>
	/// This counts the characters shown so far, and isFinish compares it with the full message
	/// length.
	/// </summary>
	public int message_position = 0;
	private SequenceMessageBox message_instance;
	public SequenceHundleText(MonoBehaviour from, UriElement item) : base(from, item){
		
	}
	
	/// <summary>
	/// These objects are looked up by chara_categ in View, and the rest of View uses them.
	/// </summary>
	private GameObject m_User =null;
	private GameObject m_Message =null;
	private GameObject m_Icon =null;
	private GameObject m_Log =null;
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}
	
	public override void close(){
		
	}
	public override bool isFinish(){
		// message_instance is set only in View, so calling this before View runs throws.
		return message_position >= message_instance.message.Length
						&&	touched;
	}

public override IEnumerator View() {
		message_position = 0;
		var isCharaSpeach = true;
		// message_position was set to 0 just above, so this block always runs.
		if (message_position == 0) {
			//メッセージ取得
			var nickName = "!nickName!";
			if(ParameterUserProfile.OwnerProfile != null)
				nickName = ParameterUserProfile.OwnerProfile.nickname;
			var messages = Messages.get (LocationEntityBase<VSequence> .getInstance ().transform, element.name,nickName);
			// Expects "user,message"; text after a second comma is dropped, and a string with no
			// comma throws on index 1.
			message_instance = new SequenceMessageBox (){user = messages.Split(',')[0].Trim (),message = messages.Split(',')[1].Trim ()};
			//メッセージ格納
			SequenceLogPanelController.getInstance ().messagecollection.Add (message_instance);
			//文字の準備
			m_User = getCharacter (chara_categ.playername);
			m_Message = getCharacter (chara_categ.message);
			m_Icon = getCharacter (chara_categ.nexticon);
			m_Log = getCharacter (chara_categ.logbutton);
			// An empty user part means narration, so the name plate is hidden.
			isCharaSpeach =	!string.IsNullOrEmpty (message_instance.user);
			m_User.SetActive (isCharaSpeach);
		}
		if (isCharaSpeach) {
			m_User.GetComponentInChildren<UILabel> ().text = message_instance.user;
		}
		var str = message_instance.message;
		m_Icon.SetActive (true);
		// The next icon is shown but starts almost invisible with its tween stopped, and it is
		// only re-enabled once the full text is on screen.
		var ta = m_Icon.GetComponentInChildren<TweenAlpha > ();
		if(ta != null){
			ta.ResetToBeginning();
			ta.enabled = false;
		}
		
		UILabel icon_label = m_Icon.GetComponentInChildren<UILabel>();
		if (icon_label != null) {
			icon_label.alpha = 0.01f;
		}
		UILabel mes = m_Message.GetComponentInChildren<UILabel> ();
		mes.text = str;
		// The label is cleared so that typing starts from an empty text.
		mes.text = string.Empty;
		if (isCharaSpeach) {
			// When a speaker is shown, the name label is given depth 99.
			m_User.GetComponentInChildren<UILabel> ().depth = 99;
		}
		string work = string.Empty;
		message_position = 0;
		// Types one character per MyConfigure.interval_seqence_message_time; the loop only ends
		// once the whole text is shown and a later tap sets touched.
		while (!isFinish()) {
			if (str.Length > 0 && message_position <  str.Length) {
				
				work = str.Substring(message_position,1);
				// A "[...]" run is skipped as one step so the label never shows half a tag; a "["
				// with no closing "]" makes Substring throw past the end.
				if(work == "["){
					while(work != "]"){

						message_position ++;
						work = str.Substring(message_position,1);
					}
				}
				// Pre-increment: with message_position at 3 this shows the first 4 characters and
				// leaves the position at 4.
				mes.text = message_instance.message.Substring(0, ++message_position);
			}
			if(touched){
				// A tap jumps to the full text and clears touched, so one more tap is needed
				// before isFinish returns true.
				message_position = message_instance.message.Length;	//強制表示.
				mes.text = message_instance.message;
				touched = false;
			}
			// If the speaker label has been emptied while typing, the user name is written back
			// into it.
			if(isCharaSpeach){
				if(m_User.GetComponentInChildren<UILabel> ().text == string.Empty){
					m_User.GetComponentInChildren<UILabel> ().text = message_instance.user;
				}
			}
			// Once the whole message shows, the icon's alpha tween starts, and it is only turned
			// on if it is not already running.
			if(ta != null && message_position >= message_instance.message.Length && !ta.enabled){
				ta.enabled = true;
			}
			yield return new WaitForSeconds (MyConfigure.interval_seqence_message_time);
		}
		
		// Once the step ends, the icon tween is stopped and reset and its value dropped to nearly
		// invisible, ready for the next line.
		if(ta != null){
			ta.value = 0.01f;
			ta.ResetToBeginning();
			ta.enabled = false;
		}

		yield break;
	}
}

/// <summary>
/// Does nothing in View and finishes only after seq_time seconds have passed since starttime.
/// </summary>
public class SequenceHundleWait : ISequenceHundle {
	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria){
		return this;
	}
	
	public SequenceHundleWait(MonoBehaviour from, UriElement item) : base(from, item){
		
	}
	public override void close(){
		
	}
	
	/// <summary>
	/// With starttime 10 and seq_time 2, this returns false at Time.time 12.0 and true at 12.01.
	/// </summary>
	public override bool isFinish(){
		Debug.Log ("waiting {0}/ {1}s",Time.time -starttime ,element.seq_time);
		// Strict '>' so a seq_time of 0 finishes on the first check after starttime.
		return Time.time - starttime > element.seq_time;
	}

	public override IEnumerator View() {
		yield break;
	}
}
