/*
 * Fades the stage's mesh colours between normal and dark, and stores stage settings read from text
 * parameters. Start collects every child MeshRenderer object, keeps a separate list of those named
 * with "off_model", and reads a stage number from an "object_A" name. ReqChange only records a
 * request. Update applies it on a later frame: it stops any running coroutine and starts a fade
 * toward white or DarkColor. SetTeamLogo and setStageSettingParameter split telegram strings into
 * the logo and stage indices and into BGM change entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class StageController : SystemBase<StageController>
{
	[System.Serializable]
	public class Tag_ChangeBgm
	{
		public int wave;
		public string BgmName;
	}

	static readonly float FadeTime = 0.3f;
	static readonly Color DarkColor = new Color32(80, 80, 80, 255);

	public string TeamLogoIndex { get; set; }

	public string StageIndex { get; set; }

	public enum eState
	{
		NONE	 = 0,
		NORMAL,		/// 通常
		DARK,		/// 暗くする
	}

	/// <summary>
	/// NONE in mReqState means no change is pending; mState holds the colour state last applied.
	/// </summary>
	eState				mReqState;
	eState				mState;
	public int			stageID;
	
	[SerializeField]
	private VALVORIASendMessageTelegram	VALVORIAParameter = null;

	List<GameObject> mChildList = new List<GameObject>();
	List<GameObject> mStageOffModelList = new List<GameObject>();
	
	[SerializeField]
	public List<Tag_ChangeBgm> mTagChangeBgmList = new List<Tag_ChangeBgm>();

	//-----------------------------------------------------------
	// Functions.
	//-----------------------------------------------------------
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		MeshRenderer[] renderers = transform.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer rhr in renderers)
		{
			mChildList.Add(rhr.gameObject);
			if (rhr.gameObject.name.Contains("off_model"))
			{
				mStageOffModelList.Add(rhr.gameObject);
			}

			if (rhr.gameObject.name.Contains("object_A"))
			{
				// Skips three characters and keeps the next two, e.g. "st_05_object_A" gives "05"
				// and stageID 5; a non-numeric pair leaves stageID at 0.
				string s = rhr.gameObject.name.Substring(3);
				s = s.Substring(0, 2);
				int.TryParse(s, out stageID);
			}
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if( mReqState != eState.NONE )
		{
			// Asking for the current state clears the request without starting a new fade.
			if( mState == mReqState )
			{// 条件が同じ時は何もしない
				mReqState = eState.NONE;
				return;
			}

			mState = mReqState;
			mReqState = eState.NONE;

			// Stopping first keeps an older fade from writing colours alongside the new one; the
			// ChangeColor coroutine started inside ChangeNormal or ChangeDark belongs to this
			// component, so it is stopped too.
			StopAllCoroutines();

			switch( mState )
			{
			case eState.NORMAL:
			default:
				StartCoroutine( ChangeNormal() );
				break;
			case eState.DARK:
				StartCoroutine( ChangeDark() );
				break;
			}
		}
	}

	public void SetActiveOffStage(bool isvisible)
	{
		foreach ( var item in mStageOffModelList)
		{
			item.SetActive(isvisible);
		}
	}

	/// <summary>
	/// mReqStateを更新する
	/// </summary>
	public void ReqChange( eState state )
	{
		mReqState = state;
	}
	
	IEnumerator ChangeNormal()
	{
		StartCoroutine( ChangeColor( Color.white, FadeTime ) );

		yield break;
	}
	
	IEnumerator ChangeDark()
	{
		StartCoroutine( ChangeColor( DarkColor, FadeTime ) );

		yield break;
	}

	IEnumerator ChangeColor(Color targetColor, float time)
	{
		if (mChildList.Count == 0)
			yield break;

		// Every child fades from the first child's colour. With time 0.3 and frames of 0.1 s, the
		// blend factor runs 0.33, 0.67 and then 1.0.
		Color baseColor = mChildList[0].renderer.material.GetColor("_Color");
		float timeCount = 0;

		while ( timeCount <= time )
		{
			// Clamped to time so the last step lands exactly on the target; once timeCount equals
			// time, the loop exits after that step.
			timeCount = Mathf.Min(timeCount + Time.deltaTime, time);
			// A zero duration jumps straight to the target instead of dividing by zero.
			Color lerpColor = Color.Lerp( baseColor, targetColor, time == 0.0f ? 1.0f : timeCount / time);

			foreach(GameObject all in mChildList)
			{
				all.renderer.material.SetColor("_Color",lerpColor);
			}

			if ( timeCount >= time )
				break;

			yield return new WaitForEndOfFrame();
		}
	}

	// チームロゴの設定.
	void SetTeamLogo(VALVORIASendMessageTelegram args)
	{
		// "3,12" sets TeamLogoIndex "3" and StageIndex "12"; a string with no comma changes
		// neither, and any third field is ignored.
		string[] test = args.Parameter.Split(',');
		if(test.Length >= 2)
		{
			this.TeamLogoIndex = test[0];
			this.StageIndex = test[1];
		}
	}

	// VALVORIA_StageSettingWindow_change.paramのセット
	private void setStageSettingParameter(VALVORIASendMessageTelegram args)
	{
		VALVORIAParameter = args;
		
		// Segments are split on ':' and fields on ','; "bgm,2,battle2" adds wave 2 with that BGM.
		// Other keys, and bgm entries without exactly three fields, are skipped. int.Parse throws
		// on a non-numeric wave. Entries build up across calls.
		string[] process = VALVORIAParameter.Parameter.Split(':');
		foreach(var pr in process)
		{
			string[] item = pr.Split(',');
			switch(item[0])
			{
				case "bgm":
					if(item.Length == 3)
					{
						Tag_ChangeBgm test = new Tag_ChangeBgm() { wave = int.Parse(item[1]), BgmName = item[2] };
						this.mTagChangeBgmList.Add(test);
					}
					break;
			}
		}
	}
}
