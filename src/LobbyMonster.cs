/*
 * Serializable lobby monster entry: name, button message, label, url and trigger, all strings.
 */
using System;

[Serializable]
public class LobbyMonster : ISetting
{
	public string name { get; set; }

	public string button_message { get; set; }

	public string label { get; set; }

	public string url { get; set; }

	public string trigger { get; set; }
}
