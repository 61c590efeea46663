/// <summary>
/// Step of the purchase state out of the stone purchase, taken when the purchase closes.
/// None of the purchase's screens has this type, so LLState_Purchase.changeState to it hides the
/// screen shown before the purchase state is removed.
/// </summary>
public class LLState_Purchase_Stone
{
}
