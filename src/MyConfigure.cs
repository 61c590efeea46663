/*
 * Static game-wide settings: one AudioSetting per audio channel, where only BGM loops, and the
 * delay between the starts of sequential messages.
 */
using System.Collections.Generic;

public class MyConfigure
{
	public static Dictionary<AudioSetting.Channel, AudioSetting> Audios =
	   new Dictionary<AudioSetting.Channel, AudioSetting>() { 
					{AudioSetting.Channel.BGM, new AudioSetting(){ loop = true }},
					{AudioSetting.Channel.SE, new AudioSetting()},
					{AudioSetting.Channel.JINGLE, new AudioSetting()},	
					{AudioSetting.Channel.VOICE, new AudioSetting()}
		};
	//順次メッセージの開始間隔
	public static float interval_seqence_message_time = 0.02f;
}
