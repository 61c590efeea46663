/// <summary>
/// Step of the purchase state back to the lobby (or the screen it was opened over).
/// None of the purchase's screens has this type, so LLState_Purchase.changeState to it hides the
/// screen shown before the purchase state is removed.
/// </summary>
public class LLState_BackLobby
{
}
