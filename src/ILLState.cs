/// <summary>A state of the quest flow handed to the background frame (the check before and after a quest).</summary>
public abstract class ILLState : ILocationLoaderOnState
{
}
