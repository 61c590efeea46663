using UnityEngine;

/// <summary>
/// The tutorial's character select: the characters to pick from; a pick asks
/// DecideCharacterDialogController to confirm it.
/// </summary>
public class CharacterSelectDialogController : MonoBehaviour
{
	private static CharacterSelectDialogController mInstance;

	public static CharacterSelectDialogController getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this) {
			mInstance = null;
		}
	}

	/// <summary>A character's button: its id is the parameter; the confirm dialog opens.</summary>
	public void OnSelect(VALVORIASendMessageTelegram telegram)
	{
		int id;
		if (!int.TryParse(telegram.Parameter, out id)) {
			return;
		}
		DecideCharacterDialogController.getInstance().SetActive(id);
		DecideCharacterDialogController.getInstance().gameObject.SetActive(true);
	}
}
