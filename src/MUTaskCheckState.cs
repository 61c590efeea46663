using System.Collections;
using UnityEngine;

/// <summary>
/// Applies the requested state changes of the background frame every check_state_interval.
/// </summary>
public class MUTaskCheckState : IMainframeUpdateTask
{
	public IEnumerator play()
	{
		while (true) {
			BackGroundFrame.checkState();
			yield return new WaitForSeconds(LoaderSetting.check_state_interval);
		}
	}
}
