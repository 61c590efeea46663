/*
 * Drives the PvP versus banner, which shows each side's portrait, nickname and title. InitSetting
 * must run first: it locates the "pvpVsObject" root, caches the widgets under its "Player" and
 * "Enemy" children and hides the root. setupRivalAppear then fills the names and titles from the
 * quest manager's PvP display info. It takes the portraits from the cut-in atlases of the first
 * player character and the first enemy character. Play shows the banner for a timed span, and
 * ReqOutAnim ends it early through the animator's "out" trigger and a queued hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvpVsController : SystemBase<PvpVsController>
{

    //----- params -----
    private UISprite mPlChrIcon;
    private UISprite mPlChrIconShadow;
    private UISprite mEmChrIcon;
    private UISprite mEmChrIconShadow;

    private UILabel mPlName;
    private UILabel mEmName;

    private UILabel mPlTitle;
    private UILabel mEmTitle;
    //----- field -----
    private GameObject mControlObject;
    //----- property -----


    void Awake()
    {
    }

    void Update()
    {
        
    }




    public void InitSetting()
    {

        // Every other method uses mControlObject, so this method must run before any of them.
        mControlObject = this.transform.Find("pvpVsObject").gameObject;


        var plTf = mControlObject.transform.Find("Player");
        if (plTf)
        {
            mPlChrIcon = plTf.Find("chara").GetComponent<UISprite>();
            mPlChrIconShadow = mPlChrIcon.transform.Find("chara_shadow").GetComponent<UISprite>();
            mPlName = plTf.Find("base/name").GetComponent<UILabel>();
            mPlTitle = plTf.Find("base/designation").GetComponent<UILabel>();
        }

        var emTf = mControlObject.transform.Find("Enemy");
        if (emTf)
        {
            mEmChrIcon = emTf.Find("chara").GetComponent<UISprite>();
            mEmChrIconShadow = mEmChrIcon.transform.Find("chara_shadow").GetComponent<UISprite>();
            mEmName = emTf.Find("base/name").GetComponent<UILabel>();
            mEmTitle = emTf.Find("base/designation").GetComponent<UILabel>();
        }

        // The banner stays hidden until CommonAnimation activates it.
        mControlObject.SetActive(false);


    }

    public void setupRivalAppear()
    {
        var item = SystemBase<QuestManager>.Instance.pvpDisplayInfo;

        if (item != null)
        {
            mPlName.text = item.playerNickName;
            mPlTitle.text = TitleDataGetter.CreateTitle(item.playerHonorIdList);
            // A title built from an unset honor list contains the unset marker text, and the label
            // is left empty in that case.
            if (mPlTitle.text.Contains(TitleDataGetter.TitleUnsetText))
            {
                mPlTitle.text = string.Empty;
            }
            mEmName.text = item.rivalNickName;
            mEmTitle.text = TitleDataGetter.CreateTitle(item.rivalHonorIdList);
            if (mEmTitle.text.Contains(TitleDataGetter.TitleUnsetText))
            {
                mEmTitle.text = string.Empty;
            }
        }
        // Only the first entry of each side's list supplies a portrait, so both lists need at
        // least one character.
        var plIndexID = SystemBase<BattleSystem>.Instance.PlList1[0].mChrIndexID;
        string prefab_path = UtilityGame.GetCutinAsset(plIndexID);
        string prefab_uiatlas = UtilityGame.GetCutinAtlasResourceName(plIndexID);
        GameObject plAtlasObj = SystemBase<BattleResManager>.Instance.GetLoadResource(prefab_path, prefab_uiatlas);
        // If the atlas is missing, the previous portrait stays in place.
        if (plAtlasObj)
        {
            mPlChrIcon.atlas = plAtlasObj.GetComponent<UIAtlas>();
            mPlChrIconShadow.atlas = plAtlasObj.GetComponent<UIAtlas>();
            mPlChrIcon.spriteName = "skill_chara";
            mPlChrIconShadow.spriteName = "skill_chara";
        }

        string prefab_path2 = UtilityGame.GetCutinAsset(SystemBase<BattleSystem>.Instance.EmList[0].mChrIndexID);
        string prefab_uiatlas2 = UtilityGame.GetCutinAtlasResourceName(SystemBase<BattleSystem>.Instance.EmList[0].mChrIndexID);
        GameObject emAtlasObj = SystemBase<BattleResManager>.Instance.GetLoadResource(prefab_path2, prefab_uiatlas2);
        if (emAtlasObj)
        {
            mEmChrIcon.atlas = emAtlasObj.GetComponent<UIAtlas>();
            mEmChrIconShadow.atlas = emAtlasObj.GetComponent<UIAtlas>();
            mEmChrIcon.spriteName = "skill_chara";
            mEmChrIconShadow.spriteName = "skill_chara";
        }

    }

    public void Play()
    {
        
        // The "Telop_PvpVsInfo" settings key supplies both waits used by CommonAnimation:
        // tween_movetime for the display time and tween_start_waittime for the exit.
        StartCoroutine(CommonAnimation(mControlObject, new AttackMenusetting_Getter(string.Format("Telop_PvpVsInfo"))));
    }
    public void ReqOutAnim()
    {
        // Does nothing while the banner is hidden, so calls made after it is gone queue no extra
        // hides.
        if (mControlObject.activeSelf)
        {
            Animator anim = mControlObject.GetComponent<Animator>();
            if (anim)
            {
                anim.SetTrigger("out");
                var setting = new AttackMenusetting_Getter(string.Format("Telop_PvpVsInfo"));
                float wait = setting.tween_start_waittime;
                System.Action act = delegate {
                                mControlObject.SetActive(false);
                            };
                // The hide is queued with the exit wait instead of being done at once, which
                // leaves time for the "out" animation to play.
                QueboxCollection.Que.Add(new QueEntity_Default(act), wait);
            }
        }
    }

    IEnumerator CommonAnimation(GameObject t, AttackMenusetting_Getter setting, string info = null)
    {
        // The target can be destroyed during any wait. Unity's overloaded null check reports a
        // destroyed object as null, so each resume checks again before touching it.
        if (t == null)
        {
            yield break;
        }

        t.SetActive(true);
		
        yield return new WaitForSeconds(setting.tween_movetime);
		
        if (t == null)
        {
            yield break;
        }
        var anim = t.GetComponent<Animator>();
        if (anim)
        {
            anim.SetTrigger("out");
            System.Action act = delegate {
                                t.SetActive(false);
                            };
            // When there is an animator, the hide is queued 0.1 seconds after the "out" trigger,
            // ahead of the wait that follows.
            QueboxCollection.Que.Add(new QueEntity_Default(act), 0.1f);

        }
        yield return new WaitForSeconds(setting.tween_start_waittime);
		
        if (t == null)
        {
            yield break;
        }
		
        // This final hide covers the case with no animator, where nothing was queued.
        t.SetActive(false);
    }

}
