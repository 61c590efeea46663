/// <summary>
/// Event handler of the purchase screen's buttons: its close button closes the purchase. Callers
/// that close the purchase also pass its type to LLState_Purchase.changeState: no screen of the
/// purchase has it, so the shown one is hidden.
/// </summary>
public class APEvent_Purchase : AttachPrefabEvent_Base
{
	void Event_Select_Close()
	{
		LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>().OnBackButton();
	}
}
