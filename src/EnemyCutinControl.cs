/*
 * Loads a boss skill cut-in for one character. CutinLoad destroys this object unless the number in
 * its name matches chr.mCutinIndex. Otherwise it clears the object's children, instantiates the
 * skill_bosschara_0001 prefab and its background, and renames both by card ID. It then points the
 * chara_main and chara_shadow sprites at the character's cut-in atlas, fills the skill-name labels
 * and hides the boss part in ghost mode or for a mid-boss. setSkillName later rewrites those
 * labels.
 */
using UnityEngine;

/*============================================================
 * ボス用カットインのコントローラクラス
 =============================================================*/
public class EnemyCutinControl : CutinControlBase
{
	UILabel mSkillName = null;
	UILabel mSkillNameShadow = null;

	// カットインロード
	protected override void CutinLoad(AppCharacter chr)
	{
		// Names map to 1 to 4, and anything else stays 0. For example, Cutin_Enemy03 survives only
		// when chr.mCutinIndex is 3, so among sibling cut-ins only the matching one loads.
		int getCutinNo = 0;
		if( gameObject.name == "Cutin_Enemy01")
		{
			getCutinNo = 1;
		}
		else if(gameObject.name == "Cutin_Enemy02")
		{
			getCutinNo = 2;
		}
		else if(gameObject.name == "Cutin_Enemy03")
		{
			getCutinNo = 3;
		}
		else if(gameObject.name == "Cutin_Enemy04")
		{
			getCutinNo = 4;
		}
		
		if( getCutinNo != chr.mCutinIndex)
		{
			//現在のカットインの表示番号とカットイン番号が異なっているフレームはオブジェクトを削除
			Destroy(gameObject);
			return;
		}
		
		// カットインイメージに変更があった場合のみ、全削除して再ロードをかける
		foreach(Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		
		mChr = chr;
		
		// ファイルの読み込み
		GameObject resObj = SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.cutin_0_asset, "skill_bosschara_0001");
		if(resObj)
		{
			FactoryPrefab.Create(resObj, gameObject);
		}
		else
		{
			Debug.LogError("{0} Resource not found", gameObject.name);
		}
		
		resObj = SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.cutin_0_asset, "skill_bosschara_0001_bg");
		if(resObj)
		{
			FactoryPrefab.Create(resObj, gameObject);
		}
		else
		{
			Debug.LogError("{0} Resource not found", gameObject.name);
		}
		

		// 各UIを探して設定
		Transform normalOjt = gameObject.transform.Find("skill_bosschara_0001");
		Transform bgOjt = gameObject.transform.Find("skill_bosschara_0001_bg");
		// If either instance cannot be found by its prefab name, the method stops with no atlas,
		// skill name or mCutinName set.
		if(normalOjt == null || bgOjt == null) {
			return;
		}
		normalOjt.name = System.String.Format("{0}", mChr.mCardID);
		bgOjt.name = System.String.Format("{0}_bg", mChr.mCardID);
		
		Transform main = null;
		Transform shadow = null;

		UISprite[] bgSprite = bgOjt.GetComponentsInChildren<UISprite>(true);
		foreach(UISprite spt in bgSprite)
		{
			if(spt.name.Contains("chara_main")) {
				main = spt.transform;
			}else
			if(spt.name.Contains("chara_shadow")) {
				shadow = spt.transform;
			}
		}
		if(main == null) {
			return;
		}
		
		if(shadow == null) {
			return;
		}

		if(main)
		{
			// アトラスイメージの設定
			GameObject mainObject = ((Transform)main).gameObject;
			UISprite mainSprite = mainObject.GetComponent<UISprite>();
			UISprite shadowSprite = ((Transform)shadow).gameObject.GetComponent<UISprite>();
			string cutinAsset = UtilityGame.GetCutinAsset(mChr.mChrIndexID);
			string cutinResName = UtilityGame.GetCutinAtlasResourceName(mChr.mChrIndexID);
			
			GameObject cutinRes = SystemBase<BattleResManager>.Instance.GetLoadResource(cutinAsset, cutinResName);
			// The main and shadow sprites receive the same atlas and Big_chara sprite, so the
			// shadow repeats the main image.
			if(mainSprite != null && cutinRes != null)
			{
				mainSprite.atlas = cutinRes.GetComponent<UIAtlas>();
				mainSprite.spriteName = "Big_chara";
				
				shadowSprite.atlas = cutinRes.GetComponent<UIAtlas>();
				shadowSprite.spriteName = "Big_chara";
			}
			
			
			if(mChr.mActiveSkill != null)
			{
				// スキル名ラベルのロード
				mSkillName = null;
				mSkillNameShadow = null;
				UILabel[] normalSprtie = normalOjt.GetComponentsInChildren<UILabel>(true);
				foreach(UILabel spt in normalSprtie)
				{
					// The shadow name is tested first because Label_skill_name_shadow also
					// contains Label_skill_name; if the tests were swapped, the shadow label would
					// be taken as mSkillName.
					if(spt.name.Contains("Label_skill_name_shadow")) {
						mSkillNameShadow = spt;
					}else
					if(spt.name.Contains("Label_skill_name")) {
						mSkillName = spt;
					}
				}
				// Returning here also skips hiding the boss part and setting mCutinName.
				if(mSkillName == null) {
					return;
				}
				
				if(mSkillNameShadow == null) {
					return;
				}

				string skillname = mChr.mActiveSkill.getName;

				mSkillName.text = skillname;
				mSkillNameShadow.text = skillname;
			}

			// ゴーストまたは中ボスの場合、ボスを描画しない
			Transform boss = bgOjt.Find("boss");
			if(boss != null)
			{
				if(Quest.getInstance().isGhostMode || mChr.IsMidBoss)
				{
					boss.gameObject.SetActive(false);
				}
			}

			mCutinName = string.Format("Cutin_{0}",mChr.mChrIndexID.ToString());
		}
	}
	
	/// <summary>
	/// Changes the text only when CutinLoad found both labels; otherwise the call does nothing.
	/// </summary>
	public void setSkillName(string name)
	{
		if(mSkillName == null) {
			return;
		}
		
		if(mSkillNameShadow == null) {
			return;
		}
		
		mSkillName.text = name;
		mSkillNameShadow.text = name;
		
	}
}
