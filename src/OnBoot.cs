using System;
using UnityEngine;

/// <summary>
/// Restarts the game from the boot: runs the given step (such as clearing the cache), then goes
/// back to the title.
/// </summary>
public class OnBoot : MonoBehaviour
{
	public void Reboot(Action<Action> step)
	{
		step(() => {
			LoadBase.isLoading(false, "UtilityAssetBundleLoading.CleanCache");
			BackGroundFrame.next_state = new LLState_BootFrame();
		});
	}
}
