using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Plays a story sequence on the VSequence location: its texts (Message_jaAdv, AdvText/Txt_&lt;name&gt;)
/// become the location's message table, then the steps of AdvSequence/Adv_&lt;name&gt; (the elements
/// of its content "/VSequence", in order) play one after the other: each element's seq names its
/// ISequenceHundle (SequenceHundle&lt;seq&gt;), an attach step first makes its object as a prefab
/// part; a step plays until it is finished, a tap on the screen touches the step that plays. A
/// sequence without an exit step ends as one does.
/// </summary>
public class LoadSequence : LoadUri
{
	VSequence location;

	/// <summary>The step that plays, or null.</summary>
	public ISequenceHundle current { get; private set; }

	static readonly Dictionary<ISequenceHundle.act, Type> steps = new Dictionary<ISequenceHundle.act, Type>() {
		{ ISequenceHundle.act.action, typeof(SequenceHundleAction) },
		{ ISequenceHundle.act.active, typeof(SequenceHundleActive) },
		{ ISequenceHundle.act.rest, typeof(SequenceHundleActive) },
		{ ISequenceHundle.act.attach, typeof(SequenceHundleAttach) },
		{ ISequenceHundle.act.exit, typeof(SequenceHundleExit) },
		{ ISequenceHundle.act.fadein, typeof(SequenceHundleFade) },
		{ ISequenceHundle.act.fadeout, typeof(SequenceHundleFade) },
		{ ISequenceHundle.act.flash, typeof(SequenceHundleFlash) },
		{ ISequenceHundle.act.initialize, typeof(SequenceHundleSetupInitialize) },
		{ ISequenceHundle.act.close, typeof(SequenceHundleSetupClose) },
		{ ISequenceHundle.act.shake, typeof(SequenceHundleShake) },
		{ ISequenceHundle.act.text, typeof(SequenceHundleText) },
		{ ISequenceHundle.act.wait, typeof(SequenceHundleWait) },
	};

	public LoadSequence(VSequence location)
	{
		this.location = location;
	}

	public IEnumerator Play()
	{
		string category = location.AutoComponentName();
		Messages.Remove(LoadUri.getUriParent(location.transform));
		Messages.setTable(LoadUri.getUriParent(location.transform), new Message_jaAdv(location));
		while (!Messages.isLoaded(LoadUri.getUriParent(location.transform))) yield return null;

		WWW www = new WWW(LoaderSetting_Method.getUrl_OfFile(LoaderSetting_Method.getApiPath(category, LoaderSetting.pathType.VSequence)));
		while (!www.isDone) yield return null;
		XmlDocument data = new XmlDocument();
		if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text)) {
			data.LoadXml(www.text);
		} else {
			Debug.LogWarning("no sequence for {0}", category);
		}

		bool exited = false;
		foreach (XmlElement content in data.SelectNodes(getSelectNodeString("/" + LoadUri.getUriParent(location.transform)))) {
			foreach (UriElement element in convertElements(content)) {
				ISequenceHundle.act seq;
				if (!Enum.TryParse(element.seq, true, out seq) || !steps.ContainsKey(seq)) seq = ISequenceHundle.act.none;
				Type type = seq == ISequenceHundle.act.none ? typeof(SequenceHundleDefault) : steps[seq];
				ISequenceHundle step = (ISequenceHundle)Activator.CreateInstance(type, new object[] { location, element });
				VALVORIADefault part = null;
				if (seq == ISequenceHundle.act.attach) {
					part = VALVORIADefault.Create(element);
					part.Ready(location.transform, element);
					if (part.Make(null) != null) part.Decorate();
				}
				current = step.postVALVORIA(part);
				location.StartCoroutine(current.View());
				while (!current.isFinish()) {
					if (Input.GetMouseButtonDown(0)) current.touched = true;
					yield return null;
				}
				current.close();
				current = null;
				if (seq == ISequenceHundle.act.exit) {
					exited = true;
					break;
				}
			}
		}
		if (!exited) ISequenceHundle.toExit();
	}
}
