/*
 * Forwards the next-page action to the MonsterStrengthening object set by SetReceiver, using Unity
 * SendMessage to open the unit or equipment material list.
 */
using UnityEngine;

public class MonsterStrengtheningEvolutionResult : MonsterEvolutionResult
{
    MonsterStrengthening strengtheningRoot;

    public MonsterStrengtheningEvolutionResult()
    {

    }

    /// <summary>
    /// 元となる强化データを返す・処理を渡す
    /// </summary>
    /// <param name="root"></param>
    public void SetReceiver(MonsterStrengthening root)
    {
        strengtheningRoot = root;
    }



    protected override void OnNextPage()
    {
		switch (_viewmode) {
		// default shares the Unit case, so any unlisted mode returns to the unit material list.
		default:
		case ViewMode.Unit:
			if (strengtheningRoot != null) {
				strengtheningRoot.SendMessage ("GoToMaterialList");
			}
			break;
		case ViewMode.Equip:
			if (strengtheningRoot != null) {
				strengtheningRoot.SendMessage ("GoToEquipMaterialList");
			}
			break;
		}
    }
}
