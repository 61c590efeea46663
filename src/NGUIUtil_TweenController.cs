/*
 * Drives position, scale and alpha transitions for a target object through iTween and NGUI's
 * TweenAlpha. Begin animates when Setting.time is positive; otherwise it applies the end values at
 * once. In both cases it sends the named callback to the target at the end. BeginShake does the
 * same for a position shake, and BeginTween picks which child object fades.
 */
using UnityEngine;

public class NGUIUtil_TweenController
{
    /// <summary>
    /// Parameters for one transition: pos, scale and alpha are end values, easetypes[0] eases
    /// movement and easetypes[1] eases scaling.
    /// </summary>
    public class Setting
    {
        public string name;
        public GameObject target;
        public GameObject alpha_target;
        public float time;
        public Vector3 pos;
        public Vector3 scale = Vector3.one;
        public Quaternion rotation = Quaternion.Euler(Vector3.zero);
        public float alpha = 1;
        public iTween.EaseType[] easetypes =
        {
              iTween.EaseType.linear
            , iTween.EaseType.linear
            , iTween.EaseType.linear
        };
        public iTween.EaseType easey = iTween.EaseType.linear;
        public iTween.EaseType easez = iTween.EaseType.linear;
        public UITweener.Method ease_alpha;
        public bool localposition = true;
    }
    public static void Begin(Setting s , string callbackname="")
    {
        // A null target makes the call a no-op, and the callback is not sent either.
        if (s.target == null) return;

        if (s.time > 0)
        {
            // Null becomes empty, so the hash always holds a string name; the move and scale
            // tweens share that name.
            if (string.IsNullOrEmpty(s.name))
            {
                s.name = string.Empty;
            }
            // Only the move tween carries oncomplete, so the callback fires when the movement
            // ends.
            iTween.MoveTo(s.target, iTween.Hash(
                  "name",    s.name
                , "x", s.pos.x
                , "y", s.pos.y
                , "z", s.pos.z
                , "time", s.time
                , "easetype", s.easetypes[0]
                , "islocal", s.localposition
                , "delay", 0f
                , "oncompletetarget", s.target
                , "oncomplete", callbackname
                ));

            iTween.ScaleTo(s.target, iTween.Hash(
                  "name", s.name
                , "x", s.scale.x
                , "y", s.scale.y
                , "z", s.scale.z
                , "time", s.time
                , "easetype", (s.easetypes.Length > 1)? s.easetypes[1] : s.easetypes[0]
                , "islocal", s.localposition
                , "delay", 0f
                ));
            if (s.alpha_target != null)
            {
                TweenAlpha alp = BeginTween(s.alpha_target, s.time, s.alpha, s.ease_alpha);
            }
        }
        else
        {
            // localposition chooses between local and world position, but scale is set as
            // localScale in both branches.
            if (s.localposition)
            {
                s.target.transform.localPosition = s.pos;
                s.target.transform.localScale = s.scale;
            }
            else
            {
                s.target.transform.position = s.pos;
                s.target.transform.localScale = s.scale;
            }
            if (s.alpha_target != null)
            {
                // The same non-positive time is passed on, so TweenAlpha.Begin is still called,
                // with that duration.
                TweenAlpha alp = BeginTween(s.alpha_target, s.time, s.alpha, s.ease_alpha);
            }
            if (callbackname != null)
            {
                // DontRequireReceiver means no error is raised when no component on the target
                // handles the callback.
                s.target.SendMessage(callbackname, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Fades the first UIPanel found on the object or its children, or failing that the first
    /// UISprite. Returns null when gameObject is null or neither component is found.
    /// </summary>
    public static TweenAlpha BeginTween(GameObject gameObject, float duration, float alpha, UITweener.Method tween = UITweener.Method.Linear)
    {
        TweenAlpha instance = null;
        GameObject target = null;
        if (gameObject != null)
        {
            UIPanel panel = gameObject.GetComponentInChildren<UIPanel>();
            if (panel != null)
            {
                target = panel.gameObject;
            }
            else
            {
                UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
                if (sprite != null)
                {
                    target = sprite.gameObject;
                }
            }
            if (target != null)
            {
                instance = TweenAlpha.Begin(target, duration, alpha);
                // The easing method is assigned on the tween that Begin returns.
                instance.method = tween;
            }
        }
        return instance;
    }



    public static void BeginShake(Setting s, string callbackname = "")
    {
        if (s.target == null) return;
        if (s.time > 0)
        {
            if (string.IsNullOrEmpty(s.name))
            {
                s.name = string.Empty;
            }
            // For iTween's ShakePosition, x, y and z are shake amounts per axis, not a
            // destination.
            iTween.ShakePosition(s.target, iTween.Hash(
                  "name", s.name
                , "x", s.pos.x
                , "y", s.pos.y
                , "z", s.pos.z
                , "time", s.time
                , "easetype", s.easetypes[0]
                , "delay", 0f
                , "oncompletetarget", s.target
                , "oncomplete", callbackname
                ));
        }
        else
        {
            // Same immediate-callback path as Begin; nothing shakes when time is zero or negative.
            if (callbackname != null)
            {
                s.target.SendMessage(callbackname, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
}
