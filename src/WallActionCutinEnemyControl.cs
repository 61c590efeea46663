/*
 * Builds an enemy wall-action cutin for a given character. Of the four Wall_Cutin_Enemy objects,
 * only the one whose number equals the character's mCutinIndex survives. That one loads the boss
 * prefab, applies the character's cutin atlas and renames the instance to "wall_action_{id}".
 */
using UnityEngine;

public class WallActionCutinEnemyControl : CutinControlBase
{
	protected override void CutinLoad (AppCharacter chr)
	{
		if( chr == null ) {
			Object.Destroy(this.gameObject);
			return;
		}

		int id = 0;
		// Names map to 1 to 4; any other name keeps 0, which matches only an mCutinIndex of 0.
		if( gameObject.name == "Wall_Cutin_Enemy01" ) {
			id = 1;
		}else
		if( gameObject.name == "Wall_Cutin_Enemy02" ) {
			id = 2;
		}else
		if( gameObject.name == "Wall_Cutin_Enemy03" ) {
			id = 3;
		}else
		if( gameObject.name == "Wall_Cutin_Enemy04" ) {
			id = 4;
		}

		// E.g. mCutinIndex 2 keeps Wall_Cutin_Enemy02 and destroys the other three.
		if( id != chr.mCutinIndex ) {
			Object.Destroy(this.gameObject);
			return;
		}

		foreach( Transform t in transform ) {
			Object.Destroy(t.gameObject);
		}

		mChr = chr;

		GameObject rsc = SystemBase<BattleResManager>.Instance.GetLoadResource( LoaderSetting.cutin_0_asset, "wall_action_bosschara_0001_new");
		if( rsc ) {
			FactoryPrefab.Create(rsc, gameObject);
		}else{
			Debug.LogError("{0} Resource not found", gameObject.name);
		}

		Transform ntr = gameObject.transform.Find("wall_action_bosschara_0001_new/BG/chara");
		if( ntr ) {
			GameObject ng = ntr.gameObject;
			UISprite image = ng.GetComponent<UISprite>();
			string atlasAsset = UtilityGame.GetCutinAsset(mChr.mChrIndexID);
			string atlasResourceName = UtilityGame.GetCutinAtlasResourceName(mChr.mChrIndexID);
			GameObject atlasObj = SystemBase<BattleResManager>.Instance.GetLoadResource(atlasAsset, atlasResourceName);
		    if (image != null && atlasObj != null) {
				image.atlas = atlasObj.GetComponent<UIAtlas>();
				image.spriteName = "ADV";
			}
			
			Transform btr = gameObject.transform.Find("wall_action_bosschara_0001_new/boss");
			if( btr != null ) {
				// The "boss" child is hidden in ghost mode and for mid bosses.
				if( LocationEntityBase<Quest>.getInstance().isGhostMode || mChr.IsMidBoss ) {
					btr.gameObject.SetActive(false);
				}
			}

			mCutinName = string.Format("wall_action_{0}", mChr.mChrIndexID); 
			gameObject.transform.Find("wall_action_bosschara_0001_new").name = mCutinName;
		}
	}
}
