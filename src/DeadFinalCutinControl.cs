/*
 * Sets up the final death cut-in for a character, like the boss variant but without loading a new
 * atlas. It reuses the atlas already placed under the matching player death cut-in, gives that
 * atlas a new shader material and fills the death message from DeadMessage settings. CutinLoad
 * does nothing here, so SetupCutin does all the setup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class DeadFinalCutinControl : CutinControlBase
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

        Transform oParentCutin = null;
        {
            // The first sprite, inactive ones included, whose name contains "chara" marks the
            // group, and its parent is the root for the paths below.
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
            GameObject oCharaObj = oParentCutin.Find("chara").gameObject;
            UISprite uiCharaSprite = oCharaObj.GetComponent<UISprite>();

            GameObject oCharaBlackObj = oParentCutin.Find("chara/chara_black").gameObject;
            UISprite uiCharaBlackSprite = oCharaBlackObj.GetComponent<UISprite>();

            string resourceName = UtilityGame.GetCutinAsset(chr.mChrIndexID);
            string cutinPrefabName = UtilityGame.GetCutinAtlasResourceName(chr.mChrIndexID);

            // The atlas is looked up from this object's parent by path; mLineIndex 2, for example,
            // searches under Cutin/DeadCutin/Dead_Cutin_Player02 for the card ID followed by
            // "_cutin". A missing atlas logs the path and skips the sprite setup, but the message
            // setup still runs.
            Transform DeadCutinAtlas = this.transform.parent.Find( string.Format("Cutin/DeadCutin/Dead_Cutin_Player0{0}/{1}_cutin", chr.mLineIndex, UtilityGame.GetCardId(chr.mChrIndexID) ) );
            if( DeadCutinAtlas == null )
            {
                Debug.LogError("{0}", string.Format("Cutin/DeadCutin/Dead_Cutin_Player0{0}/{1}_cutin", chr.mLineIndex, UtilityGame.GetCardId(chr.mChrIndexID) ) );
            }

            if (uiCharaSprite != null && DeadCutinAtlas != null)
            {
                GameObject oAtlas = DeadCutinAtlas.gameObject;
                

                uiCharaSprite.atlas = oAtlas.GetComponent<UIAtlas>();
                uiCharaSprite.spriteName = "skill_chara";

                uiCharaBlackSprite.atlas = oAtlas.GetComponent<UIAtlas>();
                uiCharaBlackSprite.spriteName = "skill_chara";

                // Because the atlas is an existing one rather than a fresh copy, replacing its
                // material changes it for every sprite drawn from that atlas.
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
                // The key is mCardID without its last two characters; an ID shorter than two
                // characters makes Substring throw.
                string cardid = chr.mCardID.Substring(0, chr.mCardID.Length - 2);
                Dictionary<string, DeadMessage> deadMessages = ISettingGetter<JsonData, DeadMessage>.GetAll();
                if (deadMessages.ContainsKey(cardid))
                {
                    DeadMessage message = deadMessages[cardid];
                    // Patterns 1 and 2 set font size and text the same way; any other pattern only
                    // logs.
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
                        Debug.LogError("死亡メッセージ : PatternError!! [ {0} ]", message.pattern );
                    }
                }
                else
                {
                    // Unlike the boss cut-in, a missing message is logged as an error and the
                    // label keeps whatever text it had.
                    Debug.LogError("死亡メッセージ : Indexが見つかりません [ {0} ]", cardid);
                }
            }
            else
            {
                Debug.LogError("DeadMessage Cannot Setup");
            }
        }
    }
}
