using UnityEngine;

/// <summary>
/// The card detail beside the gacha result's cut-in (found under the same parent by GachaResultAnim).
/// Its character is hidden while the cut-in plays and shown again when the cut-in closes.
/// </summary>
public class GachaResultDetail : MonoBehaviour
{
	public GameObject charactor;

	public void SetCharactorVisibility(bool visible)
	{
		if (charactor) {
			charactor.SetActive(visible);
		}
	}
}
