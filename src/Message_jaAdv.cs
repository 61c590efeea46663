/*
 * Supplies localized strings for one VSequence event by loading its XML message file and answering
 * lookups with XPath queries.
 */
using UnityEngine;
using LitJson;
using System;

public class Message_jaAdv : ILanguage {

	public Message_jaAdv(VSequence c)
	{
        // The category joins the sequence's runtime type name and eventid through
        // VSequence.name_format, and it also selects the file path.
        category  = string.Format(VSequence.name_format, c.GetType().ToString(), c.eventid);
		filename  = LoaderSetting_Method.getApiPath(category, LoadXmls_VSequenceMessages.mytype);
		instance  = LoaderAttatch.setConfig<LoadXmls_VSequenceMessages>(filename) as LoadXmls_VSequenceMessages;
        instance.Load(category);
	}

	LoadXmls_VSequenceMessages instance { get; set; }
	public override bool   isLoaded() { return instance.isLoaded(); }
	public override string get(string index) 
	{
		try {
			if (instance.isLoaded()) {
				System.Xml.XmlNodeList list = instance.data.SelectNodes(LoadUri.getSelectNodeString(index));
				// Returns the text of the first matching node; when nothing matches, Item(0) is
				// null and the catch below returns an empty string.
				return list.Item(0).InnerText;
			}
            Debug.LogWarning("is not Loaded!   ...{0}, {1}, {2}, {3}, {4}", isLoaded(), instance, category, index, LoadUri.getSelectNodeString(index));
			return string.Empty;
		} catch(Exception ) {
            Debug.LogWarning("Exception!   *******\n..{0}, {1}, {2}, {3}, {4}", isLoaded(), instance, category, index, LoadUri.getSelectNodeString(index));
			return string.Empty;
		}
	}
    public override void Destroy() { GameObject.Destroy(instance.gameObject); }
}
