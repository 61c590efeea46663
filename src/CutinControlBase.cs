/*
 * Base for cut-in objects. A subclass builds the content in a CutinLoad overload; StartLoad or
 * StartLoadEnemy then picks up the first Animator in the children and deactivates the object until
 * it is shown, and reqOutAnim plays "out" and hides it afterwards.
 */
using System;
using UnityEngine;

public class CutinControlBase : MonoBehaviour
{
    protected AppCharacter mChr = null;
    protected string mCutinName;

    protected Animator mAnim = null;

    protected readonly Color32 COLOR_SHARP = new Color32(0xf0, 0x00, 0x14, 0xff);
    protected readonly Color32 COLOR_HARD = new Color32(0x00, 0xa0, 0xf0, 0xff);
    protected readonly Color32 COLOR_GALE = new Color32(0x00, 0xff, 0xa0, 0xff);

    //----------------------------------------------------
    // カットイン読み込み
    public void StartLoad(AppCharacter chr)
    {
		// Loading comes first, so an Animator inside content that CutinLoad creates can be found
		// by the lookup below.
		CutinLoad();
		mAnim = GetComponentInChildren<Animator>();
        if (mAnim == null)
        {
            Debug.LogWarning("CutinControl Animator Not Found. [{0}]", ((UnityEngine.Object)chr).name);
        }
		Setup();
    }

    //----------------------------------------------------
    // エネミー用カットイン読み込み
    public void StartLoadEnemy( AppCharacter chr )
    {
		CutinLoad(chr);
		mAnim = GetComponentInChildren<Animator>();
		Setup();
    }

    //----------------------------------------------------
    // 子のGameObjectを破棄する
    public void DestroyChild()
    {
        // mCutinName is set by the subclass; DeadCutinControl renames its loaded child to that
        // name so it can be found here.
        Transform cutin = this.gameObject.transform.FindChild(mCutinName);

        if (cutin && cutin.gameObject)
        {
            Destroy(cutin.gameObject);
        }
    }

    //----------------------------------------------------
    // カットイン読み込み
    protected virtual void CutinLoad()
    {
    }

    //----------------------------------------------------
    // カットイン読み込み
    protected virtual void CutinLoad(AppCharacter chr)
    {
    }

    //----------------------------------------------------
    // 初期設定
    private void Setup()
    {
        this.gameObject.SetActive(false);
    }

    //----------------------------------------------------
    // 色の決定
    private void DicideColor( UISprite Sprite )
    {
        // Elements other than SHARP, HARD and GALE leave the sprite color unchanged.
        switch (mChr.mElement)
        {
            case ChrDefine.eElement.SHARP:
                Sprite.color = COLOR_SHARP;
                break;
            case ChrDefine.eElement.HARD:
                Sprite.color = COLOR_HARD;
                break;
            case ChrDefine.eElement.GALE:
                Sprite.color = COLOR_GALE;
                break;
        }
    }

    public void reqOutAnim(float time = 0.1f)
    {
        // Without an Animator nothing happens and the object stays active; otherwise deactivation
        // is queued with time (default 0.1) rather than done at once.
        if (mAnim)
        {
            mAnim.SetTrigger("out");
            Action cb = () =>
            {
                gameObject.SetActive(false);
            };

            QueboxCollection.Que.Add(new QueEntity_Default(cb), time, true);
        }
    }
}
