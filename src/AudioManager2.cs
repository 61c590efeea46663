/*
 * Plays and stops game audio through fixed pools of AudioSources, one pool per kind: BGM intro,
 * BGM, SE, looping SE and voice. Awake builds per-kind settings from mDefine, attaches that many
 * AudioSources to this GameObject and applies saved volume options. Public Req* methods start a
 * coroutine by the name stored for that kind. The coroutine loads a clip from an asset bundle,
 * waits until it is ready and plays it on a pooled source. Stop cancels that named coroutine and
 * fades the kind's sources out. Volumes are only written in Update, and only when the
 * isChangeVolume flag has been raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each AudioSource in the pools sits on this object's GameObject, and Awake also adds the
/// AudioListener here.
/// </summary>
public class AudioManager2 : SystemBase<AudioManager2>
{
	/// <summary>
	/// Each kind has its own settings entry and its own pool of sources.
	/// </summary>
	public enum eKind
	{
		BGMIntro = 0,
		BGM,
		SE,
		SELoop,
		Voice,
	}

	/// <summary>
	/// Player-facing volume groups: BGM drives both BGMIntro and BGM, and SE drives both SE and
	/// SELoop.
	/// </summary>
	public enum eOptionKind{
		BGM = 0,
		SE,
		Voice
	}

	/// <summary>
	/// ReqVoice(eSituation, AppCharacter) appends "1" or "2" to these names to read VoiceSetting
	/// properties, so a rename must match those properties.
	/// </summary>
	public enum eSituation {
		turn_voice = 0,
		shot_voice,
		hit_voice,
		damage_voice,
		wallatk_voice,
		onemore_voice,
		invite_voice,
		assist_voice,
		pldead_voice,
		emdead_voice,
		appear_voice,
		appear_boss_voice,
		skill_voice,
		last_voice,
		clear_voice
	}

	/// <summary>
	/// When true, every request method returns at once without playing anything.
	/// ReqVoice(VoiceSetting, ...) is included because it forwards to ReqVoice(string, ...).
	/// </summary>
	public bool forceNoRequest;
	/// <summary>
	/// Dirty flag read by UpdateVolume on the next Update. Set it after any change that should push
	/// baseVolume * volume onto the sources.
	/// </summary>
	public bool isChangeVolume;
	/// <summary>
	/// Supplies per-kind bundle names, pool sizes, volumes and coroutine names, plus the list of
	/// sounds stored in the common bundle.
	/// </summary>
	AudioManager_DefineSetting mDefine = new AudioManager_DefineSetting();

	[SerializeField]
	List<KindSettings> mKindSettings = new List<KindSettings>();
	[Serializable]
	class KindSettings
	{
		/// <summary>
		/// Exactly one entry per eKind is added by Initialize. GetKindSetting uses First, which
		/// throws if the entry is missing.
		/// </summary>
		public eKind mKind;
		/// <summary>
		/// The volume a source plays at is baseVolume * volume. For example, 0.8 * 0.5 gives 0.4.
		/// </summary>
		public float baseVolume;
		public float volume;
		public string assetbundle;
		/// <summary>
		/// Size of the kind's AudioSource pool and the modulus for round-robin selection.
		/// </summary>
		public int audioNum;

		/// <summary>
		/// The name passed to StartCoroutine/StopCoroutine, which lets Stop cancel a request that
		/// is still loading.
		/// </summary>
		public string coroutineName;
	}
		 
	/// <summary>
	/// Raises isChangeVolume so the new value reaches the sources on the next Update, rather than
	/// immediately.
	/// </summary>
	public void SetCustomVolume(eOptionKind kind, float volume)
	{
		switch (kind) {
		case eOptionKind.BGM:
			GetKindSetting (eKind.BGMIntro).volume = volume;
			GetKindSetting (eKind.BGM).volume = volume;
			break;
		case eOptionKind.SE:
			GetKindSetting (eKind.SE).volume = volume;
			GetKindSetting (eKind.SELoop).volume = volume;
			break;
		case eOptionKind.Voice:
			GetKindSetting (eKind.Voice).volume = volume;
			break;
		default:
			Debug.LogError ("SetCustomVolume : kind not found {0}", kind);
			break;
		}

		isChangeVolume = true;
	}
	KindSettings GetKindSetting(eKind kind)
	{
		// Throws if Initialize has not yet added this kind.
		return mKindSettings.First(c => c.mKind == kind);
	}

	/// <summary>
	/// BGM and SE read only the first kind of their pair. This is consistent because
	/// SetCustomVolume always writes both kinds of the pair together.
	/// </summary>
	public float GetCustomVolume(eOptionKind kind)
	{
		switch (kind) {
		case eOptionKind.BGM:
			return GetKindSetting (eKind.BGMIntro).volume;
		case eOptionKind.SE:
			return GetKindSetting (eKind.SE).volume;
		case eOptionKind.Voice:
			return GetKindSetting (eKind.Voice).volume;
		default:
			Debug.LogError ("SetCustomVolume : kind not found {0}", kind);
			return 0;
		}
	}

	[SerializeField]
	List<AudioList> mAudioSource = new List<AudioList>();
	
	[Serializable]
	class AudioList 
	{
		/// <summary>
		/// Index of the source handed out most recently. GetNextAudioObject increments it before
		/// use.
		/// </summary>
		public int mCurrentIdx;
		public eKind mKind;
		public List<AudioObject> mAudioList = new List<AudioObject>();
	}

	[Serializable]
	class AudioObject
	{
		// Voiceのとき特殊な設定をしてるのですべて制御は戻す。本来は切り離すべき
		public bool mIsForceVolumeChange;
		public AudioSource mAudioSource;
		public GameObject mCharacter;
	}

	private AudioList GetAudioList(eKind kind)
	{
		// Creates an empty list for a kind the first time that kind is asked for, so callers never
		// get null.
		if(mAudioSource.Where(c=>c.mKind == kind).Count() == 0)
		{
			mAudioSource.Add(new AudioList
				{
					mKind = kind,
					mAudioList = new List<AudioObject>(),
				});
		}

		return mAudioSource.First(c=>c.mKind == kind);
	}
	
	private AudioObject GetAudioObject(eKind kind, int num = 0)
	{
		// num must be below the pool size built in Awake, or the indexer throws.
		return GetAudioList(kind).mAudioList[num];
	}

	private AudioObject GetNextAudioObject(eKind kind)
	{
		// Checked before GetAudioList, which would otherwise silently create an empty list.
		if(mAudioSource.Where(c=>c.mKind == kind).Count() <= 0)
		{
			Debug.LogError("{0} not found", kind);
			return null;
		}
		AudioList list = GetAudioList(kind);
		// Round robin: with audioNum 3 and the index at 0, successive calls return sources 1, 2,
		// 0, 1. After ResetAudioList the next call returns source 1.
		list.mCurrentIdx = (list.mCurrentIdx+1) % GetKindSetting(kind).audioNum;
		return list.mAudioList[list.mCurrentIdx];
	}

	private AudioObject GetCharacterAudioObject(GameObject chara, eKind kind)
	{
		if(mAudioSource.Where(c=>c.mKind == kind).Count() <= 0)
		{
			Debug.LogError("{0} not found", kind);
			return null;
		}

		// A source already tagged with the same character, matched by hash code, is reused. A
		// character's new line therefore replaces its previous one instead of overlapping it.
		AudioObject ret = chara != null ? GetAudioList (kind).mAudioList.FirstOrDefault (c => c.mCharacter!=null && c.mCharacter.GetHashCode() == chara.GetHashCode()) : null;
		if (ret != null)
		{
			Debug.Log ("voice from character {0}/{1}", chara.GetHashCode (), null);
			return ret;
		}
		// Otherwise the next pooled source is taken and tagged with chara. That may be null, which
		// clears any earlier tag.
		ret = GetNextAudioObject (kind);
		ret.mCharacter = chara;
		return ret;
	}

	private void ResetAudioList(eKind kind)
	{
		GetAudioList(kind).mCurrentIdx = 0;
	}

	private void Initialize()
	{
		foreach (var val in Enum.GetValues(typeof(eKind)))
		{
			// The round trip through the name yields the same value as casting val.
			eKind kind = (eKind)Enum.Parse(typeof(eKind), val.ToString());
			
			// Values are looked up by kind in mDefine's tables, so each table needs an entry for
			// every eKind.
			mKindSettings.Add (new KindSettings{
					mKind = kind,
					assetbundle = mDefine.mBundleNameList [kind],
					audioNum = mDefine.mAudioNumList [kind],
					baseVolume = mDefine.mBaseVolumeList [kind],
					volume = mDefine.mCustomVolumeList [kind],
					coroutineName = mDefine.mCoroutineNameList[kind]
				});
		}
	}

	void Awake()
	{
		// Must run first, because the loop below sizes each pool from the audioNum that Initialize
		// stores.
		Initialize ();

		foreach (var val in Enum.GetValues(typeof(eKind)))
		{
			eKind kind = (eKind)Enum.Parse(typeof(eKind), val.ToString());
			
			AudioList list = GetAudioList (kind);
			// Creates audioNum sources per kind, for example 3 sources for a kind whose audioNum
			// is 3.
			for (int i = 0; i < GetKindSetting (kind).audioNum; ++i) {
				AudioSource t = this.gameObject.AddComponent<AudioSource>();
				list.mAudioList.Add (new AudioObject { mAudioSource = t });
			}
		}
		SaveGame sv = LocationDefault<BackGroundFrame>.getSaveInstance ();
		Savedata_OtherSettings setsv = sv.Read<Savedata_OtherSettings> ();
		// With no saved settings, the defaults from mDefine stay in place.
		if (setsv != null) {
			SetCustomVolume(eOptionKind.BGM, setsv.bgm_volume);
			SetCustomVolume(eOptionKind.SE, setsv.se_volume);
			SetCustomVolume(eOptionKind.Voice, setsv.voice_volume);
		}
		this.gameObject.AddComponent<AudioListener>();
	}
	
	void Start()
	{
	}

	[SerializeField]
	private List<NguiAudioList> mSoundNGUI = new List<NguiAudioList>();
	[Serializable]
	private class NguiAudioList 
	{
		public int mCurrentIdx;
		public eKind mKind;
		public List<UIPlaySound> mAudioList = new List<UIPlaySound>();
	}
	void Update()
	{
		// Volumes are applied here once per frame, and only when the dirty flag is set.
		UpdateVolume ();
	}
	

	[Serializable]
	private class PlayParam
	{
		/// <summary>
		/// Only the intro path reads res_intro, and only SE and Voice playback read character.
		/// </summary>
		public string res_intro;
		public string res_name;
		public bool isLoop;
		public string assetbundle;
		public GameObject character;
	}
	

	public void StopBGM(float fadetime = 0)
	{
		Stop (eKind.BGMIntro, fadetime);
		Stop (eKind.BGM, fadetime);
	}

	public void StopSE()
	{
		Stop (eKind.SE, 0f);
	}

	public void StopSELoop()
	{
		Stop (eKind.SELoop, 0f);
	}

	public void StopVoice()
	{
		Stop (eKind.Voice, 0f);
	}

	public void Stop(eKind kind, float fadetime = 0)
	{
		// Cancels a request of this kind that has not started playing yet, then fades out whatever
		// is already playing.
		string name = mKindSettings.First (c => c.mKind == kind).coroutineName;
		StopCoroutine (name);
		StartCoroutine (StopAudio (kind, fadetime));
	}
	
	public void StopAll()
	{
		// Also ends any running fades. The Stop calls below then silence each kind at once, since
		// fadetime is 0.
		StopAllCoroutines ();

		foreach (var val in Enum.GetValues(typeof(eKind)))
		{
			eKind kind = (eKind)Enum.Parse(typeof(eKind), val.ToString());
			
			Stop (kind);
		}
	}
	
	public void StopAndPlayBGM(string audioname, bool isLoop=true, float fadetime = 60, string intro = null, string bundle = null)
	{
		// Only the BGM coroutine is cancelled here. A pending BGMIntro request is cancelled when
		// the coroutine below stops the intro.
		StopCoroutine (GetKindSetting (eKind.BGM).coroutineName);
		StartCoroutine (StopAndPlayCoroutine (audioname, isLoop, fadetime, intro, bundle));
	}
	
	private IEnumerator StopAndPlayCoroutine(string audioname, bool isLoop=true, float fadetime = 0, string intro = null, string bundle = null)
	{
		// Both fades start together. fadetime counts frames, not seconds.
		Stop (eKind.BGMIntro, fadetime);
		Stop (eKind.BGM, fadetime);
		
		// Waits fadetime + 1 frames before the new request. For example, 60 counts down through
		// 60..0, giving 61 yields, so the 59-frame fade below is over first.
		while (fadetime >= 0) {
			fadetime-=1f;
			yield return fadetime;
		}
		
		ReqBGM (audioname, isLoop, intro, bundle);
	}
	
	private IEnumerator StopAudio(eKind kind, float fadetime = 0)
	{
		// Start volumes are captured so each frame removes a fixed share of them.
		Dictionary<AudioObject, float> startVolumes = new Dictionary<AudioObject, float>();
		List<AudioObject> audios = new List<AudioObject>();
		for (int i = 0; i < GetKindSetting(kind).audioNum; ++i) {
			AudioObject audio = GetAudioObject(kind, i);
			// Stops UpdateVolume from overwriting the fade while it runs.
			audio.mIsForceVolumeChange = true;
			if (audio.mAudioSource.clip != null) {
				audios.Add (audio);
				startVolumes.Add(audio, audio.mAudioSource.volume);
			}
		}
		
		int _timer = 0;
		if (fadetime == 0) 
		{
			foreach (AudioObject s in audios) {
				s.mAudioSource.volume = 0f;
			}
		}
		else
		{
			// With fadetime 60, _timer runs 1..59, so each step removes start/60 over 59 frames.
			// The loop after this one then sets the final 0.
			while (fadetime > ++_timer)
			{
				foreach (AudioObject s in audios) {
					s.mAudioSource.volume -= startVolumes[s] / fadetime;
				}
				
				yield return true;
			}
		}
		
		foreach (AudioObject s in audios) {
			s.mAudioSource.volume = 0f;
		}

		// 音量を戻す、clipを外して再生終了
		for (int i = 0; i < GetKindSetting(kind).audioNum; ++i) {
			AudioObject audio = GetAudioObject(kind, i);
			audio.mAudioSource.Stop();
			// Removing the clip marks the source as idle, so a later fade skips it.
			audio.mAudioSource.clip = null;
			audio.mIsForceVolumeChange = false;
			// Rewinds the round robin so the next play of this kind starts again from source 1.
			ResetAudioList(kind);
		}
	}
	
	public void ReqBGM(string name, bool isLoop, string intro = null, string bundle = null)
	{
		if (forceNoRequest) {
			return;
		}

		// With an intro, the BGMIntro coroutine handles both clips. Otherwise only the main track
		// is requested.
		if (intro != null) {
			StartCoroutine (GetKindSetting (eKind.BGMIntro).coroutineName, new PlayParam{res_intro=intro, res_name=name, isLoop=isLoop, assetbundle=bundle});
		} else {
			StartCoroutine (GetKindSetting (eKind.BGM).coroutineName, new PlayParam{res_name=name, isLoop=isLoop, assetbundle=bundle});
		}
	}

	public void ReqSE(string name,string bundle=null)
	{
		if (forceNoRequest) {
			return;
		}

		StartCoroutine (GetKindSetting(eKind.SE).coroutineName, new PlayParam{res_name=name, assetbundle=bundle});
	}
	
	public void ReqSELoop(string name,string bundle=null)
	{
		if (forceNoRequest) {
			return;
		}

		StartCoroutine (GetKindSetting(eKind.SELoop).coroutineName, new PlayParam{res_name=name, assetbundle=bundle});
	}
	
	public void ReqVoice(VoiceSetting setting, string name, GameObject character = null)
	{
		// リフレクション
		System.Reflection.PropertyInfo pi = MyRefretion.GetProperty<VoiceSetting> (setting, name);
		// A missing property makes GetProperty-based lookup fail before this point; the null check
		// covers a property whose value is null.
		var val    = pi.GetValue(setting, null);
		if (val == null) {
			Debug.LogError ("VoiceSetting : {0} is not property", name);
			return;
		}

		ReqVoice(val.ToString(), setting.assetbundle, character);
	}
	
	public void ReqVoice(string name, string bundle=null, GameObject character = null)
	{
		if (forceNoRequest) {
			return;
		}

		StartCoroutine (GetKindSetting(eKind.Voice).coroutineName, new PlayParam{res_name=name, assetbundle=bundle, character=character});
	}

	public void ReqVoice(eSituation type, AppCharacter chr)
	{
		if (forceNoRequest) {
			return;
		}

		// Drops the last two characters of the card ID. For example, "100101" becomes "1001".
		string cardid = chr.mCardID.Substring (0, chr.mCardID.Length - 2);
		var dic = ILoadJsonUserDefault<VoiceSetting>.GetInstance ().GetAll ();
		if (dic.ContainsKey (cardid)) {
			
			// The exact key is known to exist, but this takes the first key that contains cardid.
			var p = dic.Where (k => k.Key.Contains (cardid)).First ();
			var t = typeof(VoiceSetting);
			var str1 = t.GetProperty (string.Format ("{0}1", type.ToString ())).GetValue (p.Value, null).ToString ();
			var str2 = t.GetProperty (string.Format ("{0}2", type.ToString ())).GetValue (p.Value, null).ToString ();
			
			string res = string.Empty;
			// str2 is only considered when str1 is present. When both are present, Random.Range(0,
			// 2) returns 0 or 1, so each has a one-in-two chance. When str1 is empty, res stays
			// empty.
			if (!string.IsNullOrEmpty (str1)) {
				res = str1;
				if (!string.IsNullOrEmpty (str2) && UnityEngine.Random.Range (0, 2) == 0) {
					res = str2;
				}
			} 
			
			StartCoroutine (GetKindSetting(eKind.Voice).coroutineName, new PlayParam{res_name=res, assetbundle=p.Value.assetbundle, character=chr.gameObject});
		}
	}

	private IEnumerator PlayBGM(PlayParam param)
	{
		// Raising the flag restores the kind's volume, since a previous StopAudio left its sources
		// at 0.
		isChangeVolume = true;
		eKind kind = eKind.BGM;
		
		FactoryAssetFromAssetBundle<AudioClip> loader = new FactoryAssetFromAssetBundle<AudioClip>();
		// The load runs on another object's coroutine runner, so StopCoroutine on this component
		// does not cancel the load itself. An explicit bundle overrides the name chosen by
		// GetAssetBundleName.
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(string.IsNullOrEmpty(param.assetbundle) ? GetAssetBundleName(param.res_name, kind) : param.assetbundle, param.res_name, false, false));
		
		TryLoop loop = new TryLoop().setMethod ( () => { return !loader.isLoaded; } );
		
		// Yields one frame per check while TryLoop keeps returning true for a loader that is not
		// yet loaded.
		while (loop.Next()) {
			yield return true;
		}
		
		AudioClip audioClip = loader.LoadAsyncResult;
		
		if (audioClip == null) {
			Debug.LogWarning("PlayBGM: audioClip null {0}", param.res_name);
			yield break;
		}

		// Checked once per end of frame until the clip can play. Only then is a pooled source
		// taken.
		while (true) {
			if (audioClip.isReadyToPlay) {				
				AudioObject audio = GetNextAudioObject(kind);				
				audio.mAudioSource.clip			= audioClip;
				audio.mAudioSource.loop			= param.isLoop;
				audio.mAudioSource.Play();				
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	private IEnumerator PlayBGMIntro(PlayParam param)
	{
		isChangeVolume = true;
		eKind kind_intro = eKind.BGMIntro;
		eKind kind = eKind.BGM;
		
		FactoryAssetFromAssetBundle<AudioClip> loader = new FactoryAssetFromAssetBundle<AudioClip>();
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(string.IsNullOrEmpty(param.assetbundle) ? GetAssetBundleName(param.res_intro, kind_intro) : param.assetbundle, param.res_intro, false, false));
		
		TryLoop loop = new TryLoop().setMethod ( () => { return !loader.isLoaded; } );
		
		while (loop.Next()) {
			yield return true;
		}
		
		AudioClip audioClipIntro = loader.LoadAsyncResult;
		
		if (audioClipIntro == null) {
			Debug.LogWarning("PlayBGMIntro: audioClipIntro null {0}", param.res_intro);
			yield break;
		}
		
		// Loaded only after the intro succeeds. An explicit bundle is used for both clips.
		FactoryAssetFromAssetBundle<AudioClip> loader2 = new FactoryAssetFromAssetBundle<AudioClip>();
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader2.loadAsync(string.IsNullOrEmpty(param.assetbundle) ? GetAssetBundleName(param.res_name, kind) : param.assetbundle, param.res_name, false, false));
		
		TryLoop loop2 = new TryLoop().setMethod ( () => { return !loader2.isLoaded; } );
		
		while (loop2.Next()) {
			yield return true;
		}
		
		AudioClip audioClip = loader2.LoadAsyncResult;
		
		if (audioClip == null) {
			Debug.LogWarning("PlayBGMIntro: audioClip null {0}", param.res_name);
			yield break;
		}

		while (true) {
			if (audioClipIntro.isReadyToPlay) {				
				AudioObject audio_intro = GetNextAudioObject(kind_intro);
				audio_intro.mAudioSource.clip			= audioClipIntro;
				// The clip is also assigned so StopAudio sees the source as busy, and so its
				// length can be read below.
				audio_intro.mAudioSource.PlayOneShot(audioClipIntro);
				
				AudioObject audio = GetNextAudioObject(kind);				
				audio.mAudioSource.clip			= audioClip;
				audio.mAudioSource.loop			= param.isLoop;
				// Schedules the main track to start when the intro ends. For example, a 4.5 s
				// intro delays it by 4.5 s.
				audio.mAudioSource.PlayDelayed(audio_intro.mAudioSource.clip.length);
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator PlaySE(PlayParam param)
	{
		isChangeVolume = true;
		eKind kind = eKind.SE;
		
		FactoryAssetFromAssetBundle<AudioClip> loader = new FactoryAssetFromAssetBundle<AudioClip>();
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(string.IsNullOrEmpty(param.assetbundle) ? GetAssetBundleName(param.res_name, kind) : param.assetbundle, param.res_name, false, false));
		
		TryLoop loop = new TryLoop().setMethod ( () => { return !loader.isLoaded; } );
		
		while (loop.Next()) {
			yield return true;
		}
		
		AudioClip audioClip = loader.LoadAsyncResult;
		if (audioClip == null) {
			Debug.LogWarning("PlaySE: audioClip null {0}", param.res_name);
			yield break;
		}

		while (true) {
			if (audioClip.isReadyToPlay) {				
				// ReqSE never sets character, so this falls through to the next source in the
				// round robin.
				AudioObject audio = GetCharacterAudioObject(param.character, kind);
				audio.mAudioSource.clip			= audioClip;
				audio.mAudioSource.loop			= false;
				audio.mAudioSource.Play();
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	private IEnumerator PlaySELoop(PlayParam param)
	{
		isChangeVolume = true;
		eKind kind = eKind.SELoop;
		
		FactoryAssetFromAssetBundle<AudioClip> loader = new FactoryAssetFromAssetBundle<AudioClip>();
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(string.IsNullOrEmpty(param.assetbundle) ? GetAssetBundleName(param.res_name, kind) : param.assetbundle, param.res_name, false, false));
		
		TryLoop loop = new TryLoop().setMethod ( () => { return !loader.isLoaded; } );
		
		while (loop.Next()) {
			yield return true;
		}
		
		AudioClip audioClip = loader.LoadAsyncResult;
		
		if (audioClip == null) {
			Debug.LogWarning("PlaySELoop: audioClip null {0}", param.res_name);
			yield break;
		}

		while (true) {
			if (audioClip.isReadyToPlay) {				
				AudioObject audio = GetNextAudioObject(kind);
				audio.mAudioSource.clip			= audioClip;
				// Always loops, whatever the request says. Only StopSELoop, Stop or StopAll ends
				// it.
				audio.mAudioSource.loop			= true;
				audio.mAudioSource.Play();
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	private IEnumerator PlayVoice(PlayParam param)
	{
		isChangeVolume = true;
		eKind kind = eKind.Voice;
		
		FactoryAssetFromAssetBundle<AudioClip> loader = new FactoryAssetFromAssetBundle<AudioClip>();
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(string.IsNullOrEmpty(param.assetbundle) ? GetAssetBundleName(param.res_name, kind) : param.assetbundle, param.res_name, false, false));
		
		TryLoop loop = new TryLoop().setMethod ( () => { return !loader.isLoaded; } );
		
		while (loop.Next()) {
			yield return true;
		}
		
		AudioClip audioClip = loader.LoadAsyncResult;
		
		if (audioClip == null) {
			Debug.LogWarning("PlayVoice: audioClip null {0}", param.res_name);
			yield break;
		}

		while (true) {
			if (audioClip.isReadyToPlay) {				
				// Lines for the same character GameObject reuse its source, so a new line cuts off
				// that character's previous one.
				AudioObject audio = GetCharacterAudioObject(param.character, kind);
				audio.mAudioSource.clip			= audioClip;
				audio.mAudioSource.loop			= false;
				audio.mAudioSource.Play();
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	private string GetAssetBundleName(string res, eKind kind)
	{
		// Sounds listed as common come from the shared bundle, whatever their kind.
		if(mDefine.mCmnSoundList.ContainsKey(res))	{ return mDefine.assetBundleCmn; }
		return mKindSettings.First (c => c.mKind == kind).assetbundle;
	}
	
	private AssetBundle GetAssetBundle(string bundleName)
	{
		return AssetBundleDLFromXML.instance.table(bundleName);
	}

	private void UpdateVolume()
	{
		if (isChangeVolume) {
			for (int i = 0; i < mAudioSource.Count; ++i) {
				AudioList list = mAudioSource.ElementAt (i);
				for (int j = 0; j < list.mAudioList.Count; ++j) {
					AudioObject o = list.mAudioList.ElementAt (j);
					// Sources in the middle of a fade keep their fading volume.
					if (!o.mIsForceVolumeChange) {
						o.mAudioSource.volume = GetKindSetting (list.mKind).baseVolume * GetKindSetting (list.mKind).volume;
					}
				}
			}
			// Cleared so the sources are written only once per change, not every frame.
			isChangeVolume = false;
		}
	}

	private void CheckNguiSound()
	{
		for (int i = 0; i < mSoundNGUI.Count; ++i) {
			NguiAudioList list = mSoundNGUI.ElementAt (i);
			for (int j = 0; j < list.mAudioList.Count; ++j) {
				UIPlaySound o = list.mAudioList.ElementAt (j);
				// Drops entries whose UIPlaySound or GameObject has been destroyed.
				if (o == null || o.gameObject == null) {
					list.mAudioList.Remove(o);
				}
			}
		}
	}


	private void UpdateVolumeNgui()
	{
		for (int i = 0; i < mSoundNGUI.Count; ++i) {
			NguiAudioList list = mSoundNGUI.ElementAt (i);
			for (int j = 0; j < list.mAudioList.Count; ++j) {
				this.audio.volume = GetKindSetting(list.mKind).baseVolume * GetKindSetting(list.mKind).volume;
			}
		}
	}

	public void AddAudio(eKind kind, UIPlaySound sound)
	{
		lock (mSoundNGUI) {
			// Lazily creates the list for this kind, the same way GetAudioList does for the main
			// pools.
			if(mSoundNGUI.Where(c=>c.mKind == kind).Count() == 0)
			{
				mSoundNGUI.Add(new NguiAudioList
					{
						mKind = kind,
						mAudioList = new List<UIPlaySound>(),
					});
			}
				mSoundNGUI.First(c=>c.mKind == kind).mAudioList.Add(sound);
			
				// Marks volumes for reapplication on the next Update, then prunes destroyed
				// entries.
				isChangeVolume = true;
			CheckNguiSound();
			}
	}
}
