/*
 * Sets up a boss death cut-in on an object whose content is already in place. It finds the chara
 * sprite group, loads the character's cut-in atlas, points both the chara and chara_black sprites
 * at it and gives the atlas a new material with the named shader. It then fills the death message
 * from DeadMessage settings keyed by card ID, and in ghost mode hides the boss frame. CutinLoad
 * does nothing here, so SetupCutin does all the setup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class DeadBossCutinControl : CutinControlBase
{
    protected override void CutinLoad()
    {
        //初期化処理はダウンロードスクリプトの方で行う
    }

    // ボスカットイン
    public void SetupCutin( AppCharacter chr )
    {
        //Animatorコンポーネント
        mAnim = GetComponent<Animator>();

        // The Animator above comes from this object itself, not from its children as in StartLoad.
        Transform oParentCutin = null;
        {
            // Inactive children are included; the first sprite whose name contains "chara" marks
            // the group, and its parent is the root that later paths are resolved from.
            UISprite[] cutinSprites = this.transform.GetComponentsInChildren<UISprite>(true);

            foreach (UISprite r in cutinSprites)
            {
                if (r.name.Contains("chara"))
                {
                    oParentCutin = r.transform.parent;
                    break;
                }
            }
        }
        if( null == oParentCutin ){ return; }

        if (oParentCutin)
        {
            // Find returns null if "chara" or "chara/chara_black" is missing, and reading
            // .gameObject then throws, so the group must contain both.
            GameObject oCharaObj = oParentCutin.Find("chara").gameObject;
            UISprite uiCharaSprite = oCharaObj.GetComponent<UISprite>();

            GameObject oCharaBlackObj = oParentCutin.Find("chara/chara_black").gameObject;
            UISprite uiCharaBlackSprite = oCharaBlackObj.GetComponent<UISprite>();

            string resourceName = UtilityGame.GetCutinAsset(chr.mChrIndexID);
            string cutinPrefabName = UtilityGame.GetCutinAtlasResourceName(chr.mChrIndexID);

            // The instantiated atlas prefab is parented here with unit scale, so each call adds
            // another copy under this object.
            GameObject cutinPrefab = Instantiate(SystemBase<BattleResManager>.Instance.GetLoadResource(resourceName, cutinPrefabName)) as GameObject;

            if (uiCharaSprite != null && cutinPrefab != null)
            {
                cutinPrefab.transform.parent = transform;
                cutinPrefab.transform.localScale = Vector3.one;
                uiCharaSprite.atlas = cutinPrefab.GetComponent<UIAtlas>();
                uiCharaSprite.spriteName = "skill_chara";

                uiCharaBlackSprite.atlas = cutinPrefab.GetComponent<UIAtlas>();
                uiCharaBlackSprite.spriteName = "skill_chara";

                // The atlas material is replaced by a new one using the named shader and the same
                // texture; if the shader is not found, only an error is logged and the old
                // material stays.
                Material oldMat = uiCharaSprite.atlas.spriteMaterial;

                if (oldMat)
                {
                    Texture texture = uiCharaSprite.atlas.spriteMaterial.mainTexture;

                    Shader sh = Shader.Find("Unlit/Premultiplied Colored Mono");
                    if (sh == null)
                    {
                        Debug.LogError("Dead Cutin Shader Error!!");
                    }
                    else
                    {
                        oldMat = new Material(sh);
                        oldMat.shader = sh;
                        oldMat.mainTexture = texture;
                        uiCharaSprite.atlas.spriteMaterial = oldMat;
                    }
                }
            }
            Transform skill_object = oParentCutin.Find("skill_object");
            if(skill_object)
            {
                // The key is mCardID without its last two characters, so a ten-character ID yields
                // its first eight; an ID shorter than two characters makes Substring throw.
                string cardid = chr.mCardID.Substring(0, chr.mCardID.Length - 2);
                Dictionary<string, DeadMessage> deadMessages = ISettingGetter<JsonData, DeadMessage>.GetAll();
                if (deadMessages.ContainsKey(cardid))
                {
                    DeadMessage message = deadMessages[cardid];
                    // Patterns 1 and 2 are handled identically, both setting font size and text;
                    // any other pattern leaves the label untouched.
                    if (message.pattern == 1)
                    {
                        UILabel uiLabel_body = skill_object.transform.FindChild("Label").GetComponent<UILabel>();
                        if (uiLabel_body != null)
                        {
                            uiLabel_body.fontSize = message.fontsize;
                            uiLabel_body.text = message.message;
                        }
                    }
                    else if (message.pattern == 2) {
                        UILabel uiLabel_body = skill_object.transform.FindChild("Label").GetComponent<UILabel>();
                        if (uiLabel_body != null)
                        {
                            uiLabel_body.fontSize = message.fontsize;
                            uiLabel_body.text = message.message;
                        }
                    }
                    else
                    {
                        Debug.LogError("DeadMessage PatternError!! [ {0} ]", message.pattern );
                    }
                }
                else
                {
                    // With no message for the card, the label is emptied and only a warning is
                    // logged.
                    UILabel uiLabel_body = skill_object.transform.FindChild("Label").GetComponent<UILabel>();
                    if (uiLabel_body != null)
                    {
                        uiLabel_body.text = string.Empty;
                    }
                    Debug.LogWarning("ボスカットイン死亡時のメッセージが存在しません！ [ {0} ]", cardid);
                }
            }
            else
            {
                Debug.LogError("DeadMessage Cannot Setup");
            }

            //=================== ゴーストモード時、bossフレームを非表示にする =======================
            if ( SystemBase<QuestManager>.Instance.isGhostMode )
            {
                Transform oBossFrame = oParentCutin.Find("boss");
                if (oBossFrame && oBossFrame.gameObject != null)
                {
                    oBossFrame.gameObject.SetActive(false);
                }
            }
            //========================================================================
        }
    }
}
