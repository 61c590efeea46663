using UnityEngine;

/// <summary>
/// Plays the battle telops (banners and cut-ins) by name: with its in and out tweens, without
/// tweens, in and straight out, or short with a style.
/// </summary>
public interface IActionTelop
{
	/// <summary>The telop object of the name, or null.</summary>
	GameObject Get(string name);
	void Play(string name);
	void NoTweenPlay(string name);
	void PlaytoOut(string name);
	void ShortPlay(string name, string type);
}
