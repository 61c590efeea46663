using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message log of the story viewer: every message a text step shows is kept here, in order.
/// </summary>
public class SequenceLogPanelController : MonoBehaviour
{
	private static SequenceLogPanelController mInstance;

	/// <summary>The messages shown so far.</summary>
	public List<SequenceMessageBox> messagecollection = new List<SequenceMessageBox>();

	public static SequenceLogPanelController getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}
}
