/*
 * Card control for evolution material entries. At awake it hides the "num" label, and on enable it
 * reapplies the UIButton's current enabled state through SetButtonEnable.
 */
using UnityEngine;

using Extensions;

/// <summary>
/// カード・装備情報制御
/// </summary>
public class MonsterEvolutionMaterialCard : UICardControll {

	private UILabel Label_num;
	
	private void OnEnable() {
		UIButton button = GetComponent<UIButton>();
		if (button != null) {
			SetButtonEnable(button.isEnabled);
		}
	}

	protected override void awakeControll(){
		base.awakeControll();

		Label_num = this.getWidget<UILabel>("num");
		if (Label_num != null) {
			NGUITools.SetActive(Label_num.gameObject, false);
		}
	}

	protected override void startControll(){
		base.startControll();
	}

	protected override void updateControll(){
		base.updateControll();
	}

	protected override void destroyControll(){
		base.destroyControll();
	}
}
