/*
 * Sets up and plays the boss-appearance cameras. Update does nothing until Attach_CameraDemo has
 * been received at least once. After that it searches every frame for the two orthographic camera
 * objects under "UISceneRoot" and the demo camera object under this transform. Once all three
 * exist, it configures them, hides them and stops searching. PlaySceneCamera shows the cameras and
 * plays one demo animation on both the front demo camera and the battle camera system. Play runs a
 * slide-in, hold and slide-out tween on two telop objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneCameraControl : SystemBase<SceneCameraControl>
{
    public Camera mOrthoCameraFront = null;
    public GameObject mOrthoCamFObj = null;
    public Camera mOrthoCameraBack = null;
    public GameObject mOrthoCamBObj = null;

    // フロント → 3Dキャラ
    public DemoCamera mDemoCamera = null;
    public DemoCamera mFrontDemoCamera = null;
    public GameObject mDemoCameraFlontObj = null;

    private bool isLoadOk = false;
    /// <summary>
    /// Raised by the Attach_CameraDemo message; only whether it is above zero matters.
    /// </summary>
    private int loadcounter = 0;
    void Awake()
    {
    }
   public void Update()
    {
        if (loadcounter == 0)
        {
            return;
        }
        // isLoadOk makes the lookup and setup run only once.
        if (isLoadOk)
        {
            return;
        }
        
        // FindChild is the older name for Transform.Find. The searches repeat every frame until
        // every object is found, and any object already found is kept.
        Transform UIRoot = transform.FindChild("UISceneRoot");

        if (!UIRoot)
        {
            return;
        }

        if (!mOrthoCamFObj)
        {
            // FindChild returns null when the object is missing, and the object is then set to
            // null, so the following null check catches that case.
            Transform front = UIRoot.FindChild("AppearBossCameraFront");
            mOrthoCamFObj = front ? front.gameObject : null;
        }
        if (!mOrthoCamFObj)
        {
            return;
        }
        if (!mOrthoCamBObj)
        {
            Transform back = UIRoot.FindChild("AppearBossCameraBack");
            mOrthoCamBObj = back ? back.gameObject : null;
        }
        if (!mOrthoCamBObj)
        {
            return;
        }

        // Unlike the two orthographic cameras, the demo object is a direct child of this
        // transform, not of UISceneRoot.
        if (!mDemoCameraFlontObj)
        {
            Transform demo = transform.FindChild("AppearBossCameraDemo");
            mDemoCameraFlontObj = demo ? demo.gameObject : null;
        }
        if (!mDemoCameraFlontObj)
        {
            return;
        }

        CameraSetup();
        setCameraActive(false);
        isLoadOk = true;
    }



    void Attach_CameraDemo(VALVORIASendMessageTelegram arg)
    {
        loadcounter++;
    }

    public void Setup()
    {

    }

    /// <summary>
    /// Requires all three objects to exist, so it should be called only after Update has finished
    /// loading.
    /// </summary>
    public void setCameraActive(bool active)
    {
        mOrthoCamFObj.SetActive(active);
        mOrthoCamBObj.SetActive(active);
        mDemoCameraFlontObj.SetActive(active);
    }

    void CameraSetup()
    {
        mOrthoCameraFront = mOrthoCamFObj.GetComponent<Camera>();
        mOrthoCameraBack = mOrthoCamBObj.GetComponent<Camera>();
        // フロント → 3Dキャラ
        mFrontDemoCamera = mDemoCameraFlontObj.GetComponent<DemoCamera>();
        var camera = mFrontDemoCamera.CameraObj.GetComponent<Camera>();
        // The demo camera renders only Layer3D and clears only depth, so the images of earlier
        // cameras stay beneath it. With depth 20 it draws after cameras of lower depth.
        camera.cullingMask = 1 << LayerMask.NameToLayer("Layer3D");
        camera.clearFlags = CameraClearFlags.Depth;
        camera.depth = 20.0f;
    }
    void OnEnable()
    {
    }

    /** カメラ再生? */
    public bool PlaySceneCamera(string animName, out float time, GameObject target = null, bool isAutoReset = false, bool isVisible = true)
    {
        // カメラー
        setCameraActive(true);

        float time2 = 0.0f;
        // The front camera's duration goes into time2 but is overwritten by the battle demo
        // camera's, so time reports the battle camera's value. The method returns true in every
        // case.
        PlayDemoCameraFront(animName, out time2, target, isAutoReset, true);
        SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.DEMO, null, null);
        SystemBase<BattleCameraSystem>.Instance.PlayDemoCamera(animName, out time2, target, isAutoReset, true);
        time = time2;

        return true;
    }

    /** デモーカメラ3Dキャラ再生 */
    public bool PlayDemoCameraFront(string animName, out float time, GameObject target = null, bool isAutoReset = false, bool isVisible = true)
    {
        time = 0.0f;
        // Returns true whatever PlayDemo reports; time carries the duration it returns.
        time = mFrontDemoCamera.PlayDemo(animName, false, isVisible);
        return true;
    }

    public void Play(
        GameObject  flont,
        GameObject back )
    {
        StartCoroutine(CommonAnimation(back, new AttackMenusetting_Getter(string.Format("Telop_AppearBoss"))));
        StartCoroutine(CommonAnimation(flont, new AttackMenusetting_Getter(string.Format("Telop_AppearBoss"))));
    }

    IEnumerator CommonAnimation(GameObject t, AttackMenusetting_Getter setting, string info = null )
    {
// Each resume checks t again, because Unity reports a destroyed object as null.
if(t == null)
{
    yield break;   
}

        t.SetActive(true);
        if (info != null)
        {
            UILabel label = t.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = info;
            }
        }
        // The first tween snaps the object to the settings' start position, scale and alpha within
        // 0.01 seconds.
        float initial_time = 0.01f;

		
        //-----
        UISprite alphaTarget = t.GetComponentInChildren<UISprite>();
		
        NGUIUtil_TweenController.Begin(
            new NGUIUtil_TweenController.Setting
            {
                target = t,
                alpha_target = alphaTarget != null ? alphaTarget.gameObject : null,
                time = initial_time,
                pos = setting.tween_from_position,
                scale = setting.tween_from_scale,
                alpha = setting.tween_from_alpha
            }, string.Empty
        );
		
        yield return new WaitForSeconds(initial_time);
		
if(t == null)
{
    yield break;   
}
		
        // Slides to position zero over tween_movetime with the configured ease, then holds for
        // tween_start_waittime before the return tween.
        NGUIUtil_TweenController.Begin(
            new NGUIUtil_TweenController.Setting
            {
                target = t,
                alpha_target = alphaTarget != null ? alphaTarget.gameObject : null,
                time = setting.tween_movetime,
                pos = Vector3.zero,
				easetypes = new iTween.EaseType[]{ setting.tween_type},
            }, string.Empty
        );
        //-----
        yield return new WaitForSeconds(setting.tween_movetime + setting.tween_start_waittime);
		
if(t == null)
{
    yield break;   
}
        // Returns to the start pose over tween_start_waittime, and the object is hidden after that
        // same wait.
        NGUIUtil_TweenController.Begin(
            new NGUIUtil_TweenController.Setting
            {
                target = t,
                alpha_target = alphaTarget != null ? alphaTarget.gameObject : null,
                time = setting.tween_start_waittime,
                pos = setting.tween_from_position,
                scale = setting.tween_from_scale,
                alpha = setting.tween_from_alpha
            }, string.Empty
        );
		
        yield return new WaitForSeconds(setting.tween_start_waittime);
		
if(t == null)
{
    yield break;   
}
		
        t.SetActive(false);

    }

    /// <summary>What a scene camera request reports: whether the demo was started.</summary>
    public class DemoCamInfo
    {
        public bool started;

        /// <summary>
        /// Lets a bool be used wherever a DemoCamInfo is expected.
        /// </summary>
        public static implicit operator DemoCamInfo(bool started) { return new DemoCamInfo { started = started }; }
    }
   
}
