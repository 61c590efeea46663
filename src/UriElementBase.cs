using UnityEngine;

/// <summary>
/// The attributes every prefab element may carry: what to make (resource, assetbundle, find),
/// where (name, position, rotation, scale, layer, tag), how to dress it (decorat, Component, SendMessage,
/// UIButtonMessage, UILabel, UISprite_Color, APEvent, UIButton_isEnabled, UIToggle_*, UIToggledObjects_activate).
/// </summary>
public class UriElementBase
{
	public UriElementBase()
	{
		scale = Vector3.one;
		alpha = 1;
	}

	public string name { get; set; }
	/// <summary>Resources path of the prefab, or its name inside assetbundle.</summary>
	public string resource { get; set; }
	public string assetbundle { get; set; }
	/// <summary>Takes an existing object at this path instead of making one.</summary>
	public string find { get; set; }
	public string basedir { get; set; }
	/// <summary>Suffix of the VALVORIA decorator class that makes this element.</summary>
	public string decorat { get; set; }
	public Vector3 position { get; set; }
	public Vector3 rotation { get; set; }
	public Vector3 scale { get; set; }
	public float alpha { get; set; }
	public bool active { get; set; } = true;
	/// <summary>Layer name and tag the object carries (a battle body: Layer3D; an arena wall: Map, Wall).</summary>
	public string layer { get; set; }
	public string tag { get; set; }

	/// <summary>Component type added to the object.</summary>
	public string Component { get; set; }
	/// <summary>Message sent upwards with a VALVORIASendMessageTelegram once the object is made.</summary>
	public string SendMessage { get; set; }
	public string SendMessage_Parameter { get; set; }
	/// <summary>Handler method the object's button calls on the location's APEvent handler.</summary>
	public string UIButtonMessage { get; set; }
	public string UIButtonMessage_Parameter { get; set; }

	public string APEvent { get; set; }
	public string UIButton_isEnabled { get; set; }
	/// <summary>A tab's UIToggle: its group and whether it starts on; UIToggledObjects_activate names the siblings it shows while on.</summary>
	public string UIToggle_group { get; set; }
	public string UIToggle_startsActive { get; set; }
	public string UIToggledObjects_activate { get; set; }
	public string UILabel { get; set; }
	public string UISprite_Color { get; set; }
	public string CutinID { get; set; }
	public string VALVORIAStopNowLoadingKey { get; set; }
}
