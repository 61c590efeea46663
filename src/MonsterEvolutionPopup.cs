/*
 * Controls the evolution confirmation popup. At awake it caches the title, the message label, the
 * left and right buttons, and the Animator by widget name. SetView shows or hides the whole
 * object, and SetReceiver stores the MonsterEvolution root.
 */
using UnityEngine;

using Extensions;

/// <summary>
/// 確認ポップアップ制御
/// </summary>
public class MonsterEvolutionPopup : UIControllBase
{
	private UILabel title;
	private UILabel Label_message;
	private UIButton btn_left;
	private UIButton btn_right;

	private Animator animator;

	private MonsterEvolution evolutionRoot;

	/// <summary>
	/// Fetched from MstDefinesGetter.GetCommon on every access rather than cached.
	/// </summary>
	protected MstDefines mstDefines { get { return MstDefinesGetter.GetCommon(); } }

	public void SetView(bool flag) {
		NGUITools.SetActive(gameObject, flag);
	}
	public void SetReceiver (MonsterEvolution root) {
		evolutionRoot = root;
	}
	protected override void awakeControll(){
		title					= this.getWidget<UILabel>("title");
		Label_message			= this.getWidget<UILabel>("Label_message");
		btn_left				= this.getWidgetContainer<UIButton>("btn_left");
		btn_right				= this.getWidgetContainer<UIButton>("btn_right");

		animator				= this.GetComponent<Animator>();
	}
	protected override void startControll(){
	}

	protected override void updateControll(){
	}

	protected override void destroyControll(){
	}
}
