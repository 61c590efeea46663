// Stand-ins for the other Unity plug-ins: the web view (unity-webview), SpriteStudio's sprite
// player, and the Partytrack and Growth Push SDKs. Nothing is shown and nothing leaves the machine:
// each keeps what it was told so the example and tests can see it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A native web view over the game screen. The stand-in shows nothing: it keeps the URL it was told
/// to load, its margins and visibility, and the scripts it was asked to run.
/// </summary>
public class WebViewObject : MonoBehaviour
{
	Action<string> callback;

	/// <summary>The URL last given to LoadURL.</summary>
	public string url { get; private set; }
	public bool visibility { get; private set; }
	public int marginLeft { get; private set; }
	public int marginTop { get; private set; }
	public int marginRight { get; private set; }
	public int marginBottom { get; private set; }
	public List<string> evaluatedJS = new List<string>();

	/// <summary>cb receives the messages the page sends to the game.</summary>
	public void Init (Action<string> cb) { callback = cb; }

	public void LoadURL (string url) { this.url = url; }

	public void EvaluateJS (string js) { evaluatedJS.Add(js); }

	public void SetMargins (int left, int top, int right, int bottom)
	{
		marginLeft = left;
		marginTop = top;
		marginRight = right;
		marginBottom = bottom;
	}

	public void SetVisibility (bool v) { visibility = v; }

	/// <summary>A message from the page (as its script would send it) to the Init callback.</summary>
	public void CallFromJS (string message)
	{
		if (callback != null) callback(message);
	}
}

/// <summary>
/// SpriteStudio's animated sprite. The animation data is an engine asset and is not here, so the
/// stand-in plays an empty animation: Play runs the frame counter up to EndFrame (0 unless set) and
/// then calls AnimationFinished.
/// </summary>
public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback (SsSprite sprite);

	public bool PlayAtStart = true;
	public float Speed = 1f;
	public float EndFrame = 0f;
	public AnimationCallback AnimationFinished;

	float mFrame;
	bool mPlaying;

	/// <summary>The frame shown; at 60 frames a second of play.</summary>
	public float AnimFrame { get { return mFrame; } set { mFrame = Mathf.Clamp(value, 0f, EndFrame); } }

	public bool IsPlaying () { return mPlaying; }

	void Start ()
	{
		if (PlayAtStart) Play();
	}

	public void Play () { mPlaying = true; }
	public void Pause () { mPlaying = false; }

	void Update ()
	{
		if (!mPlaying) return;
		mFrame += Time.deltaTime * 60f * Speed;
		if (mFrame < EndFrame) return;
		mFrame = EndFrame;
		mPlaying = false;
		if (AnimationFinished != null) AnimationFinished(this);
	}
}

/// <summary>Partytrack install/event tracking. The stand-in sends nothing; it keeps the app id and the events.</summary>
public class Partytrack
{
	static public int appId { get; private set; }
	static public List<int> sentEvents = new List<int>();

	static public void start (int app_id, string app_key) { appId = app_id; }

	static public void sendEvent (int event_id) { sentEvents.Add(event_id); }
}

/// <summary>Growth Push notifications. The stand-in sends nothing; it keeps the tags set.</summary>
public class GrowthPush
{
	static public Dictionary<string, string> tags = new Dictionary<string, string>();

	static public void SetTag (string name, string value) { tags[name] = value; }
}
