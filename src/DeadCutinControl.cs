/*
 * Builds a party member's death cut-in. The slot comes from the GameObject name, the dead-action
 * prefab is placed under this object, and the first chara sprite is pointed at that member's
 * cut-in atlas with a new shader material. The prefab child is then renamed so DestroyChild can
 * find it later.
 */
using UnityEngine;

// デッドカットイン
public class DeadCutinControl : CutinControlBase
{
    // デッドカットイン読み込み
	protected override void CutinLoad()
    {
        // Names Dead_Cutin_Player01 to 04 map to slots 0 to 3; any other name falls back to slot
        // 0.
        int n = 0;
        if(this.gameObject.name == "Dead_Cutin_Player01") n = 0;
        else if(this.gameObject.name == "Dead_Cutin_Player02") n = 1;
        else if(this.gameObject.name == "Dead_Cutin_Player03") n = 2;
        else if(this.gameObject.name == "Dead_Cutin_Player04") n = 3;

        // With fewer party members than the slot needs, say slot 3 and a party of two, the object
        // is destroyed; Destroy is deferred, so StartLoad still runs its Animator lookup and Setup
        // on it.
        if( n >= BattleSystem.Instance.PlList1.Count)
        {
            Destroy(this.gameObject);
            return;
        }

        mChr = BattleSystem.Instance.PlList1[n];

        GameObject obj = SystemBase<BattleResManager>.Instance.GetLoadResource( LoaderSetting.cutin_0_asset ,"UI_dead_action_new" );
        if(obj)
            FactoryPrefab.Create( obj, this.gameObject );
        else
            Debug.LogError("{0} Resource not found", this.gameObject.name);
        
        // Unlike the boss cut-in, the matched sprite itself is used, not its parent.
        Transform oCutin = null;
        {
            UISprite[] cutinSprites = this.transform.GetComponentsInChildren<UISprite>(true);
            
            foreach (UISprite r in cutinSprites)
            {
                if (r.name.Contains("chara"))
                {
                    oCutin = r.transform;
                    break;
                }
            }
        }
        if( null == oCutin ){ return; }

        if (oCutin)
        {
            
            UISprite charaSprite = oCutin.gameObject.GetComponent<UISprite>();

            string resourceName = UtilityGame.GetCutinAsset(mChr.mChrIndexID);
            string cutinPrefabName = UtilityGame.GetCutinAtlasResourceName(mChr.mChrIndexID);

            GameObject cutinPrefab = Instantiate(SystemBase<BattleResManager>.Instance.GetLoadResource(resourceName,cutinPrefabName)) as GameObject;

            
            if (charaSprite != null && cutinPrefab != null)
            {
                cutinPrefab.transform.parent = this.transform;
                // The atlas copy takes its resource name, and the sprite shown from it is "ADV".
                cutinPrefab.name = cutinPrefabName;
                charaSprite.atlas = cutinPrefab.GetComponent<UIAtlas>();
                charaSprite.spriteName = "ADV";
                
                Material oldMat = charaSprite.atlas.spriteMaterial;
                
                if (oldMat)
                {
                    Texture texture = charaSprite.atlas.spriteMaterial.mainTexture;
                    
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
                        charaSprite.atlas.spriteMaterial = oldMat;
                    }
                }
            }

            // The rename runs only when a chara sprite was found; otherwise mCutinName stays null
            // and DestroyChild has no name to look for.
            mCutinName = string.Format("dead_{0}", mChr.mChrIndexID);
            this.gameObject.transform.Find("UI_dead_action_new").name = mCutinName;
		}
	}
}
