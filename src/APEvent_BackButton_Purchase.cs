/// <summary>
/// Event handler of the purchase screen's back button. Callers that close the purchase also pass
/// its type to LLState_Purchase.changeState: no screen of the purchase has it, so the shown one is
/// hidden.
/// </summary>
public class APEvent_BackButton_Purchase : AttachPrefabEvent_Base
{
}
