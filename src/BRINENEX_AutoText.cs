/*
 * Produces a typewriter effect on the UILabel on this object. After SetText, Update reveals
 * viewText at autoSpeed characters per second until the whole string is shown, and ReqTextSkip
 * jumps straight to the full text. IsElapsedEnd reports whether the reveal has finished.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class BRINENEX_AutoText : MonoBehaviour
{
    [SerializeField]
    public string viewText;
    public float autoSpeed = 5;

    private UILabel targetLabel;
    private bool bElapsedEnd = true;
    private bool bElapsedReset;
    private float textElapsed;

    public bool IsElapsedEnd { get { return bElapsedEnd; } }
    
	public void ReqTextSkip()
	{
		if (targetLabel != null)
		{
			targetLabel.text = viewText;
		}
		bElapsedEnd = true;
	}

    public void SetText(string text)
    {
	    viewText = text;
        ElapsedReset();
    }

    void Awake()
    {
    }
    
    void Start()
    {
        targetLabel = gameObject.GetComponent<UILabel>();
    }

    void Update()
    {
	    if (bElapsedEnd)
		    return;

		var delta = RealTime.deltaTime;
		textElapsed += delta;

		if (targetLabel != null && !string.IsNullOrEmpty(viewText))
		{
			// The reset flag is consumed here rather than in SetText, so the clock restarts on the
			// first frame that has both a label and text.
			if (bElapsedReset)
			{
				textElapsed = 0;
				bElapsedReset = false;
			}

			int value = 0;
			// With autoSpeed 5 after 1.3 s, floor(6.5) gives 6 characters. The clamp keeps
			// Substring within the string length.
			value = Mathf.Clamp(Mathf.FloorToInt(autoSpeed * textElapsed), 0, viewText.Length);
			targetLabel.text = viewText.Substring(0, value);

			if (targetLabel.text == viewText)
			{
				bElapsedEnd = true;
			}
		}
    }

    [ContextMenu("Escapement Run")]
    private void ElapsedReset()
    {
	    bElapsedReset = true;
        bElapsedEnd = false;
    }

}
