/*
 * Each frame, once the base layer reaches its end state, plays the evolution sound and voice,
 * tells the strengthening screen which result to open, then hides the view; SetReceiver must run
 * first.
 */
using UnityEngine;

/// <summary>
/// 進化ドラマ演出の制御.
/// </summary>
public class MonsterStrengtheningEvolutionDrama : MonsterEvolutionDrama
{

	/// <summary>
	/// Assigned only through SetReceiver.
	/// </summary>
	MonsterStrengthening strengtheningRoot;
	public void SetReceiver(MonsterStrengthening root)
	{
		strengtheningRoot = root;
	}

	protected override void updateControll()
    {
		if(animator!=null)
		{
			// animに名前付きステートを飛ばす方法が用意できなかったので、
			// アニメに任せず、スクリプト上で制御.
			if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.end"))
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_MixEvo");
				SystemBase<AudioManager2>.Instance.ReqVoice("Voice_MixArousal");
				
				// Unit and Equip open different result screens; any other mode sends no message.
				switch (_viewmode)
				{
				case ViewMode.Unit:
					strengtheningRoot.SendMessage("GoToEvolutionResult");
					break;
				case ViewMode.Equip:
					strengtheningRoot.SendMessage("GoToEquipEvolutionResult");
					break;
				}
				
				SetView(false);
			}
		}
	}
}
