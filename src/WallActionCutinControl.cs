/*
 * Builds a player's wall-action cutin. The object's name picks a party slot, and that slot's
 * character from BattleSystem.PlList1 supplies the cutin atlas. The instantiated prefab is then
 * renamed to "wall_action_{id}", a name also stored in mCutinName.
 */
using UnityEngine;

public class WallActionCutinControl : CutinControlBase
{
	protected override void CutinLoad ()
	{
		// Names outside the four listed fall back to slot 0.
		int PlayerNo = 0;
		if( gameObject.name == "Wall_Cutin_Player01" ) {
			PlayerNo = 0;
		}else
		if( gameObject.name == "Wall_Cutin_Player02" ) {
			PlayerNo = 1;
		}else
		if( gameObject.name == "Wall_Cutin_Player03" ) {
			PlayerNo = 2;
		}else
		if( gameObject.name == "Wall_Cutin_Player04" ) {
			PlayerNo = 3;
		}

		// Slots beyond the party size remove this cutin object, e.g. a three-member party destroys
		// Wall_Cutin_Player04.
		if( PlayerNo >= SystemBase<BattleSystem>.Instance.PlList1.Count ) {
			Object.Destroy(this.gameObject);
			return;
		}

		// Clears earlier content before instantiating a fresh prefab.
		foreach( Transform t in transform ) {
			Object.Destroy(t.gameObject);
		}

		mChr = SystemBase<BattleSystem>.Instance.PlList1[ PlayerNo ];

		GameObject rsc = SystemBase<BattleResManager>.Instance.GetLoadResource( LoaderSetting.cutin_0_asset, "wall_action_chara_0001_new");
		if( rsc ) {
			FactoryPrefab.Create(rsc, gameObject);
		}else{
			Debug.LogError("{0} Resource not found", gameObject.name);
		}

		Transform ntr = gameObject.transform.Find("wall_action_chara_0001_new/BG/chara");
		if( ntr ) {
			GameObject ng = ntr.gameObject;
			UISprite image = ng.GetComponent<UISprite>();
			string atlasAsset = UtilityGame.GetCutinAsset(mChr.mChrIndexID);
			string atlasResourceName = UtilityGame.GetCutinAtlasResourceName(mChr.mChrIndexID);
			GameObject atlasObj = SystemBase<BattleResManager>.Instance.GetLoadResource(atlasAsset, atlasResourceName);
		    if (image != null && atlasObj != null) {
				image.atlas = atlasObj.GetComponent<UIAtlas>();
				// "ADV" is the sprite name looked up inside the character's atlas.
				image.spriteName = "ADV";
			}
			
			mCutinName = string.Format("wall_action_{0}", mChr.mChrIndexID); 
			gameObject.transform.Find("wall_action_chara_0001_new").name = mCutinName;
		}
	}
}
