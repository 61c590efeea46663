/*
 * Fills and shows a popup with a mask's name and its support skill, or a shared "none" text when
 * the skill does not apply. awakeControll looks up the labels, the table's hidden template item,
 * the OK button and the black overlay by name, so it must run before SetParam writes to them.
 * Pressing OK hides the panel through SetView.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillSetting = PassiveSkillSetting;

/// <summary>
/// Ctrl_FriendMaskStatus
/// </summary>
public class FriendMaskStatus : UIControllBase {
	UITable table;
	UILabel mask_name;
	UILabel skill_breakdown;
	UILabel skill_name;
	GameObject black;
	GameObject btn_ok;
	GameObject item_origin;
	List<FriendMaskStatusItem> itemList = new List<FriendMaskStatusItem>();

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public FriendMaskStatus() {
	}

	public void SetView( bool flag ) {
		NGUITools.SetActive( gameObject, flag );
	}

	public void SetParam( WeaponSetting maskSetting ) {
		if (mask_name != null) {
			mask_name.text = maskSetting.weaponName;
		}

		// マスクのステータス(攻撃力、HPの上昇率)と性能(サポートスキル)を切り替える
		// サポートスキルの特殊な条件を判定する
		SkillSetting skillSetting = null;
		if(!string.IsNullOrEmpty(maskSetting.SupportSkill)) {
			skillSetting = UtilityGame.getSkillSetting(maskSetting.SupportSkill);
		}

		// Without weapon data for this type, isSkill stays false and the "none" branch is shown.
		WeaponData weaponData = WeaponDataGetter.GetWeaponData(maskSetting.type);
		bool isSkill = false; //スキル
		if (weaponData != null) {
			// サポートスキル効果可能かどうか判定
			isSkill = (weaponData.mask_support_effect_level <= maskSetting.level);
		}

		// Both must hold: a setting must be found for the skill id, and the mask's level must be
		// at or above mask_support_effect_level. For example, with a threshold of 5, a level-4
		// mask shows "none".
		if (skillSetting != null && isSkill) {
			// サポートスキルの設定がある場合はskill_breakdownに性能(サポートスキル)を設定する
			skill_breakdown.text = skillSetting.explain_text;
			skill_name.text = skillSetting.name;
			// The black overlay is hidden while a skill is active and shown in the "none" case.
			NGUITools.SetActive(black, false);
		}else {
			// サポートスキルの設定がない場合はskill_breakdownに性能「なし」
			skill_breakdown.text = MstDefinesGetter.GetCommon().param_name["skill_none"];
			skill_name.text = MstDefinesGetter.GetCommon().param_name["skill_none"];
			NGUITools.SetActive(black, true);
		}
	}

	#region UIイベント

	#region ボタンアクション

	/// <summary>
	/// OKボタンを押した時
	/// </summary>
	void OnOkButton() {
		SetView( false );
	}
	#endregion
	#endregion

	#region 制御

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void awakeControll() {
		mask_name = getWidget<UILabel>("mask_name");
		skill_breakdown = getWidget<UILabel>("skill_breakdown");
		skill_name = getWidget<UILabel>("skill_name");

		Transform tran;
		tran = findTransform("table");
		if (tran != null) {
			table = tran.gameObject.GetComponent<UITable>();

			// item00 is looked up under the table and deactivated, keeping it only as a template.
			Transform item = findTransform(table.gameObject, "item00");
			if (item != null) {
				item_origin = item.gameObject;
				NGUITools.SetActive(item_origin, false);
			}
		}

		tran = findTransform( "btn_ok" );
		if ( tran != null ) {
			btn_ok = tran.gameObject;
			// The handler is bound by its method name string, so renaming OnOkButton stops the
			// click from reaching it.
			AddEventTrigger( btn_ok, this, "OnOkButton", "onClick" );
		}

		tran = findTransform("black");
		if(tran != null) {
			black = tran.gameObject;
		}
	}

	/// <summary>
	/// 初期化後の処理.
	/// </summary>
	protected override void startControll() {
	}

	/// <summary>
	/// 更新.
	/// </summary>
	protected override void updateControll() {
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	protected override void destroyControll() {
	}
	#endregion
}
