/*
 * Shows a gacha result cut-in animation over the lobby. On wake it hides the camera for this
 * object's layer and holds the sprite animation paused. On start it plays the animation once a
 * mask fade-out calls back. The close button restores the camera and the detail view's character,
 * then deactivates the object.
 */
using UnityEngine;

public class GachaResultAnim : UIControllBase
{
    private Camera cutinCamera = null;
    private Camera lobyCamera = null;
    private bool enableFlag = false;
    private SsSprite ssSprite = null;
    private GachaResultDetail gachaDetail = null;

    protected override void awakeControll()
    {
        Transform btn = this.getWidgetTransform<UIWidget>("btn");
        if (btn) {
            AddEventTrigger(btn.gameObject, this, "ObjectClose", "onClick");
        }

        // Removing NGUI's UICamera stops the cut-in camera from dispatching UI input, while its
        // Camera still renders.
        cutinCamera = this.findObject<Camera>("CutinCamera");
        if (cutinCamera) {
            UICamera uiCamera = cutinCamera.GetComponent<UICamera>();
            if (uiCamera) {
                UnityEngine.Object.Destroy(uiCamera);
            }
        }

        lobyCamera = NGUITools.FindCameraForLayer(base.gameObject.layer);
        if (lobyCamera) {
            // The previous enabled state is saved so ObjectClose can restore it rather than
            // forcing the camera on.
            enableFlag = lobyCamera.enabled;
            lobyCamera.enabled = false;
        }

        gachaDetail = base.transform.parent.GetComponentInChildren<GachaResultDetail>();
        ssSprite = base.GetComponentInChildren<SsSprite>();
        // Held paused here so it first runs from AnimPlay, after the mask has faded out.
        ssSprite.PlayAtStart = false;
        ssSprite.Pause();
    }

    protected override void startControll()
    {
        OneTimeMaskManager.OutMask(typeof(LLState_Lobby_GachaResult), 0.1f, new EventDelegate(this, "AnimPlay"));
    }

    protected override void updateControll()
    {
    }

    protected override void destroyControll()
    {
    }

    private void ObjectClose()
    {
        if (lobyCamera) {
            lobyCamera.enabled = enableFlag;
        }
        if (gachaDetail) {
            gachaDetail.SetCharactorVisibility(true);
        }
        base.gameObject.SetActive(false);
    }

    private void AnimPlay()
    {
        ssSprite.Play();
    }

    private void AnimRestart()
    {
        ssSprite.Play();
        ssSprite.AnimFrame = 0f;
    }
}
