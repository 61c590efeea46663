using System.Collections;

/// <summary>
/// Runs the ready work of every queue box once a frame.
/// </summary>
public class MUTaskCheckQue : IMainframeUpdateTask
{
	public IEnumerator play()
	{
		while (true) {
			QueboxCollection.Invoke();
			yield return null;
		}
	}
}
