/*
 * Serializable camera move settings: duration, easing name and two anchor positions as text.
 */
using System;

[Serializable]
public class CameraSetting : ISetting
{
	public double camera_move_time { get; set; }

	public string camera_move_easetype { get; set; }

	public string rootanchor_localPosition { get; set; }

	public string anchor_localPosition { get; set; }
}
