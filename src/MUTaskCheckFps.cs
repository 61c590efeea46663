/*
 * Runs forever as a main-frame task, publishing the frames per second of each interval in fps.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Measures the frame rate every check_fps_interval.
/// </summary>
public class MUTaskCheckFps : IMainframeUpdateTask
{
	public static float fps { get; private set; }

	public IEnumerator play()
	{
		while (true) {
			int frame = Time.frameCount;
			float time = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(LoaderSetting.check_fps_interval);
			float span = Time.realtimeSinceStartup - time;
			// Real time is used so time scale does not skew it. For example, 30 frames over 0.5 s
			// gives 60, and a zero span leaves fps unchanged.
			if (span > 0) fps = (Time.frameCount - frame) / span;
		}
	}
}
