/*
 * On click, runs the configured JavaScript in the referenced web view, if one is set.
 */
using UnityEngine;

public class UIUtil_WebView_JSButton : MonoBehaviour
{
    [SerializeField]
    protected WebViewObject webViewObject;

    [SerializeField]
    protected string js;

    void OnClick()
    {
        if (webViewObject != null)
        {
            webViewObject.EvaluateJS(js);
        }
    }
}
