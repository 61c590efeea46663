/// <summary>
/// Step of the purchase state that ends its header, the last before it is removed.
/// None of the purchase's screens has this type, so LLState_Purchase.changeState to it hides the
/// screen shown before the purchase state is removed.
/// </summary>
public class LLState_FinishHeader
{
}
