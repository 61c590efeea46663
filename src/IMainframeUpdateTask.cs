using System.Collections;

/// <summary>
/// A task the background frame runs for the whole session as a coroutine.
/// </summary>
public interface IMainframeUpdateTask
{
	IEnumerator play();
}
