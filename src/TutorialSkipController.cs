/*
 * Keeps a static tutorial-skip switch in step with a UIToggle on the same GameObject: InitSetting
 * finds the toggle, turns it off and labels both of its states, then Update copies its value into
 * IsSkip each frame.
 */
using UnityEngine;

public class TutorialSkipController : SystemBase<TutorialSkipController>
{
    private UIToggle mToggle;

    private static bool mIsSkip;

    public static bool IsSkip
    {
        get
        {
            return TutorialSkipController.mIsSkip;
        }
    }

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Until InitSetting runs, mToggle is null and IsSkip keeps its last value, which starts as
        // false.
        if (this.mToggle != null)
        {
            TutorialSkipController.mIsSkip = this.mToggle.value;
        }
    }

    public void InitSetting()
    {
        this.mToggle = base.gameObject.GetComponent<UIToggle>();
        this.mToggle.value = false;
        UILabel label = this.mToggle.gameObject.transform.Find("Label").GetComponent<UILabel>();
        label.text = string.Format("Tutorial Skip", new object[0]);
        UILabel selectLabel = this.mToggle.gameObject.transform.Find("Label_select").GetComponent<UILabel>();
        selectLabel.text = string.Format("Tutorial Play", new object[0]);
    }
}
