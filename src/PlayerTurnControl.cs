/*
 * Shows the acting character's cut-in portrait. Awake caches a sprite, its shadow sprite and a
 * name label under the "chara" child, and SetUp fills them for a given character from that
 * character's cut-in atlas. Awake must run before SetUp, because SetUp works only through the
 * cached fields.
 */
using UnityEngine;

public class PlayerTurnControl : SystemBase<PlayerTurnControl>
{

    //----- params -----
    private UISprite mChara;
    private UISprite mCharaShadow;
    private UILabel mCharaName;
    //----- field -----
    //----- property -----


    void Awake()
    {
        var tf = this.gameObject.transform.Find("chara");
        // If there is no "chara" child, every field stays null and SetUp does nothing.
        if (tf)
        {
            mChara = tf.gameObject.GetComponent<UISprite>();
            mCharaShadow = this.gameObject.transform.Find("chara/chara_shadow").GetComponent<UISprite>();
            mCharaName = this.gameObject.transform.Find("chara/Label_name").GetComponent<UILabel>();
        }
    }

    public void SetUp(AppCharacter Chr)
    {
        
        if (mChara)
        {
            string prefab_path = UtilityGame.GetCutinAsset(Chr.mChrIndexID);
            string prefab_uiatlas = UtilityGame.GetCutinAtlasResourceName(Chr.mChrIndexID);
            GameObject go = SystemBase<BattleResManager>.Instance.GetLoadResource(prefab_path, prefab_uiatlas);
            // The loaded resource carries the UIAtlas; when loading yields null, the portrait and
            // name keep their previous values.
            if (go != null)
            {
                mChara.atlas = go.GetComponent<UIAtlas>();
                mChara.spriteName = "skill_chara";
                if (mCharaShadow)
                {
                    mCharaShadow.atlas = go.GetComponent<UIAtlas>();
                    mCharaShadow.spriteName = "skill_chara";
                }
                if (mCharaName)
                {
                    mCharaName.text = Chr.mChrName;
                }

            }

        }



    }
}
