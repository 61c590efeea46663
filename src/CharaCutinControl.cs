/*
 * Builds one player's skill cutin at load time. The object name picks which entry of
 * BattleSystem's PlList1 the cutin shows. Existing children are destroyed, two prefabs are created
 * under this object and renamed after the character's card ID. Their character and shadow sprites
 * are then pointed at the character's cutin atlas. When the character has an active skill, its
 * name goes into two labels, which setSkillName can later overwrite.
 */
using UnityEngine;

public class CharaCutinControl : CutinControlBase
{
    private UILabel mSkillName;
    private UILabel mSkillNameShadow;

    protected override void CutinLoad()
    {
        // cutin0 or cutin1 or cutin2 or cutin3
        int cutinCount = 0;
        // Any name other than the four listed falls through to index 0.
        if (gameObject.name == "Cutin_Player01") cutinCount = 0; else
            if (gameObject.name == "Cutin_Player02") cutinCount = 1; else
                if (gameObject.name == "Cutin_Player03") cutinCount = 2; else
                    if (gameObject.name == "Cutin_Player04") cutinCount = 3;

        // A cutin with no matching player, such as Cutin_Player04 in a party of three, removes
        // itself and loads nothing.
        if (cutinCount >= SystemBase<BattleSystem>.Instance.PlList1.Count)
        {
            Destroy(gameObject);
            return;
        }

        // 子要素を削除！
        foreach (Transform trans in transform){
            // Destroy takes effect only at the end of the frame, so the old children still exist
            // while the lookups below run.
            Destroy(trans.gameObject);
        }

        mChr = SystemBase<BattleSystem>.Instance.PlList1[cutinCount];

        GameObject obj = SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.cutin_0_asset, "skill_chara_0001");
        if (obj) {
            FactoryPrefab.Create(obj, gameObject);
        }
        else {
            Debug.LogError("{0} Resource not found", gameObject.name);
        }

        obj = SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.cutin_0_asset, "skill_chara_0001_bg");
        if (obj) {
            FactoryPrefab.Create(obj, gameObject);
        }
        else  {
            Debug.LogError("{0} Resource not found", gameObject.name);
        }

        // パーツのゲームオブジェクト取得
        Transform parts1 = gameObject.transform.Find("skill_chara_0001");
        Transform parts2 = gameObject.transform.Find("skill_chara_0001_bg");
        if (parts1 == null || parts2 == null)
        {
            return;
        }

        // ネーム衝突回避名に変更
        parts1.name = string.Format("{0}", mChr.mCardID);
        // For example, card ID 1234 gives the parts the names 1234 and 1234_bg.
        parts2.name = string.Format("{0}_bg", mChr.mCardID);

        Transform parts2_chara = null;
        Transform parts2_shadow = null;

        // Inactive sprites are included in the search. If several names contain chara_main or
        // chara_shadow, the last one found wins.
        UISprite[] _spArr = parts2.GetComponentsInChildren<UISprite>(true);
        foreach (var child in _spArr)
        {
            if (child.name.Contains("chara_main"))
            {
                parts2_chara = child.transform;
            }
            else if (child.name.Contains("chara_shadow"))
            {
                parts2_shadow = child.transform;
            }
        }
        // Without both sprites the method returns early, and this call leaves mCutinName unset.
        if (parts2_chara == null)
        {
            return;
        }

        if (parts2_shadow == null)
        {
            return;
        }        

        if (parts2_chara)
        {
            // 立ち絵差し替え
            GameObject tachiEObj = parts2_chara.gameObject;
            UISprite uiSprite        = tachiEObj.GetComponent<UISprite>();

            UISprite shadowUISprite = parts2_shadow.gameObject.GetComponent<UISprite>();

            string path = UtilityGame.GetCutinAsset(mChr.mChrIndexID);
            string file = UtilityGame.GetCutinAtlasResourceName(mChr.mChrIndexID);
            GameObject atlas = SystemBase<BattleResManager>.Instance.GetLoadResource(path, file);

            if (uiSprite != null && atlas != null)
            {
                // The main and shadow sprites both show Big_chara from the character's atlas. If
                // the atlas or the main sprite is missing, both keep the prefab's image.
                uiSprite.atlas      = atlas.GetComponent<UIAtlas>();
                uiSprite.spriteName = "Big_chara";

                shadowUISprite.atlas = atlas.GetComponent<UIAtlas>();
                shadowUISprite.spriteName = "Big_chara";
            }

            // スキル名
            if (mChr.mActiveSkill != null)
            {
                mSkillName = null;
                mSkillNameShadow = null;
                UILabel[] _uiLabelArray = parts1.GetComponentsInChildren<UILabel>(true);
                foreach( var child in _uiLabelArray )
                {
                    // The shadow name is tested first because Label_skill_name_shadow also
                    // contains Label_skill_name. Swapping the order would put the shadow label
                    // into mSkillName.
                    if (child.name.Contains("Label_skill_name_shadow"))
                    {
                        mSkillNameShadow = child;
                    }
                    else if (child.name.Contains("Label_skill_name"))
                    {
                        mSkillName = child;
                    }
                }

                if (mSkillName == null)
                {
                    return;
                }

                if (mSkillNameShadow == null)
                {
                    return;
                }

                string _skillName = mChr.mActiveSkill.getName;
                mSkillName.text = _skillName;
                mSkillNameShadow.text  = _skillName;
            }

            // Reached only when both sprites were found and, for a character with an active skill,
            // both skill labels as well.
            mCutinName = string.Format("Cutin_{0}", mChr.mChrIndexID.ToString());
        }
    }

    /// <summary>
    /// 技名を呼び出し元で取得して動的に書き換える場合に使用
    /// </summary>
    /// <param name="name"></param>
    public void setSkillName(string name)
    {
        // Does nothing unless CutinLoad found both labels, which happens only for a character with
        // an active skill.
        if (mSkillName == null)
        {
            return;
        }

        if (mSkillNameShadow == null)
        {
            return;
        }

        mSkillName.text = name;
        mSkillNameShadow.text  = name;       
    }

}
