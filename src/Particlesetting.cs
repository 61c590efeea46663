/*
 * Serializable particle effect setting covering resource and style names, timing, positions,
 * tweening, repeat count, audio cue and lifetime. Most timing and position values are kept as
 * strings, while execute_count, audio_wait_time, delay_time, life_time and is_follow are typed.
 */
using System;

[Serializable]
public class Particlesetting : ISetting
{
	public string resource_directory { get; set; }

	public string death_style_name { get; set; }

	public string damage_style_name { get; set; }

	public string offset_anchor { get; set; }

	public string wait_time { get; set; }

	public string move_time { get; set; }

	public string from_position { get; set; }

	public string to_position { get; set; }

	public string tween_type { get; set; }

	public string interval_frame { get; set; }

	public int execute_count { get; set; }

	public string rand_from_position { get; set; }

	public string rand_to_position { get; set; }

	public string audio_name { get; set; }

	public string audio_type { get; set; }

	public string audio_assetbundle { get; set; }

	public float audio_wait_time { get; set; }

	public string offset_angles { get; set; }

	public float delay_time { get; set; }

	public float life_time { get; set; }

	public bool is_follow { get; set; }

	/// <summary>
	/// Reads and writes the backing field mOffsetRotation, so it yields "0,0,0" until something
	/// assigns it.
	/// </summary>
	public string offset_rotation
	{
		get
		{
			return this.mOffsetRotation;
		}
		set
		{
			this.mOffsetRotation = value;
		}
	}

	private string mOffsetRotation = "0,0,0";
}
