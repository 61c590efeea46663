using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One step of a story sequence (VSequence), made from its element: seq names the step, seq_time
/// its time. It is given the object its element made (postVALVORIA), plays (View) until isFinish,
/// and is closed. The characters the steps act on are kept in the VSequence's characters under
/// their element's name; the scene's text parts are found by their category's name.
/// </summary>
public abstract class ISequenceHundle
{
	/// <summary>The step an element's seq names (any other seq is none).</summary>
	public enum act
	{
		none,
		action,
		active,
		rest,
		attach,
		exit,
		fadein,
		fadeout,
		flash,
		initialize,
		close,
		shake,
		text,
		wait,
	}

	/// <summary>What a scene object is: a character, or one of the text parts.</summary>
	public enum chara_categ
	{
		chara,
		playername,
		message,
		nexticon,
		logbutton,
	}

	protected MonoBehaviour from;
	protected UriElement element;
	/// <summary>When the step was made (Time.time); a wait counts from it.</summary>
	protected float starttime;
	/// <summary>Set by a tap on the scene while the step plays.</summary>
	public bool touched = false;

	protected ISequenceHundle(MonoBehaviour from, UriElement item)
	{
		this.from = from;
		this.element = item;
		this.starttime = Time.time;
	}

	/// <summary>Takes the object the element made; returns the step to play.</summary>
	public abstract ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria);
	public abstract void close();
	public abstract bool isFinish();
	public abstract IEnumerator View();

	protected act getSeq(UriElement item)
	{
		act seq;
		return Enum.TryParse(item.seq, true, out seq) ? seq : act.none;
	}

	static Dictionary<string, GameObject> characters { get { return LocationEntityBase<VSequence>.getInstance().characters; } }

	/// <summary>Keeps obj as the character of the element (for later steps that name it).</summary>
	protected void setCharaceter(chara_categ categ, UriElement item, GameObject obj)
	{
		characters[categ == chara_categ.chara ? item.name : categ.ToString()] = obj;
	}

	/// <summary>The character the element names, or null.</summary>
	protected GameObject getCharacter(UriElement item)
	{
		GameObject obj;
		return characters.TryGetValue(item.name, out obj) ? obj : null;
	}

	/// <summary>The scene's part of the category: the object of that name in the VSequence, else in its VSequence_UI.</summary>
	protected GameObject getCharacter(chara_categ categ)
	{
		string key = categ.ToString();
		GameObject obj;
		if (characters.TryGetValue(key, out obj) && obj != null) return obj;
		foreach (Component root in new Component[] { LocationEntityBase<VSequence>.getInstance(), LocationEntityBase<VSequence_UI>.getInstance() }) {
			if (root == null) continue;
			Transform found = root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == key);
			if (found != null) return found.gameObject;
		}
		return null;
	}

	/// <summary>Ends the scene (under the mask): the characters the steps attached are taken away.</summary>
	protected void call_Sequence_Close()
	{
		foreach (GameObject obj in characters.Values) {
			if (obj != null) UnityEngine.Object.Destroy(obj);
		}
		characters.Clear();
	}

	/// <summary>Starts the scene afresh (under the mask): empty log, message and name plate, no next icon.</summary>
	protected void call_Sequence_Initialize()
	{
		SequenceLogPanelController log = SequenceLogPanelController.getInstance();
		if (log != null) log.messagecollection.Clear();
		GameObject message = getCharacter(chara_categ.message);
		if (message != null && message.GetComponentInChildren<UILabel>() != null) message.GetComponentInChildren<UILabel>().text = string.Empty;
		foreach (chara_categ categ in new chara_categ[] { chara_categ.playername, chara_categ.nexticon }) {
			GameObject obj = getCharacter(categ);
			if (obj != null) obj.SetActive(false);
		}
	}

	/// <summary>Covers the screen with the sequence's mask over time seconds.</summary>
	public static void toFadein(float time)
	{
		SequenceHundleFade.InMask(time);
	}

	/// <summary>Lifts the sequence's mask over time seconds.</summary>
	public static void toFadeout(float time)
	{
		SequenceHundleFade.OutMask(time);
	}

	/// <summary>Ends the sequence as an exit step does: the state goes on, the mask lifts once the scene is gone.</summary>
	public static void toExit()
	{
		new SequenceHundleExit(null, null).View().MoveNext();
	}
}
