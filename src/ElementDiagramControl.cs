/*
 * Shows the attribute_correlation_diagram child while BattleSystem's main step is INPUT_WAIT and
 * hides it otherwise. SetUp caches the child once on awake, and updateControll reapplies the
 * visibility every frame.
 */
using UnityEngine;

/// <summary>
/// 属性相性図のコントロールクラス
/// </summary>
public class ElementDiagramControl : UIControllBase
{
	GameObject mDiagram = null;
		
	//初期化処理時に呼ばれます
	protected override void awakeControll()
	{
		SetUp();
	}
	
	//更新前に呼ばれます
	protected override void startControll()
	{
		
	}
	
	//フレーム更新時に呼ばれます
	protected override void updateControll()
	{
		UpdateDiagram();
	}
	
	protected override void destroyControll()
	{
		
	}

	private void SetUp()
	{
		// 属性相性図ゲームオブジェクトの取得
		Transform trans = gameObject.transform.Find("attribute_correlation_diagram");
		mDiagram = trans.gameObject;
		if(mDiagram == null)
		{
			Debug.LogError("attribute_correlation_diagram not found");
		}
	}
	private void UpdateDiagram()
	{
		if(mDiagram == null)
		{
			return;
		}
		// 表示状態をバトルステートで設定
		if(SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT)
		{
			mDiagram.gameObject.SetActive(true);
		}
		else
		{
			mDiagram.gameObject.SetActive(false);
		}
		// 初回シナリオの時は非表示
		if(Quest.getInstance().IsFirstTutorialStage() == true)
		{
			mDiagram.gameObject.SetActive(false);
		}
	}
}
