// Store stand-in: there is no platform store here. Every payment is answered "not purchased";
// no purchase succeeds, nothing is charged and no points are added.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Store billing of the purchase screen. As a stand-in, every payment it starts is answered
/// "not purchased": the failed dialog shows and the callback gets no result.
/// </summary>
public class PaymentControll : MonoBehaviour
{
	/// <summary>Age band the player chose; it picks the monthly payment limit (20 and over: none).</summary>
	public enum SelectAge
	{
		under16,
		over16,
		over20,
	}

	const string AGE_KEY = "PaymentControll.Age";

	/// <summary>Dialogs of the payment flow, each shown with the message set by SetDialogContentId.</summary>
	public enum DialogKey
	{
		start,
		resume,
		bought,
		failed,
		complete,
	}

	/// <summary>The band the player answered, kept on the device; under16 until the question is answered.</summary>
	public SelectAge Age
	{
		get { return (SelectAge)PlayerPrefs.GetInt(AGE_KEY, (int)SelectAge.under16); }
		set { PlayerPrefs.SetInt(AGE_KEY, (int)value); PlayerPrefs.Save(); }
	}

	/// <summary>Whether the age question was answered (PurchaseConfirmAge, before the first payment).</summary>
	public bool IsAgeSelected { get { return PlayerPrefs.HasKey(AGE_KEY); } }

	/// <summary>The messages of the dialogs are looked up in this location.</summary>
	public Transform messageTransform;

	/// <summary>The store answers requests (it may still refuse the payment).</summary>
	public bool IsEnablePayment { get { return true; } }

	/// <summary>A payment was started and the store has not answered yet.</summary>
	public bool IsProcessing { get; private set; }

	Dictionary<DialogKey, string> dialogContent = new Dictionary<DialogKey, string>();

	public void SetDialogContentId(DialogKey key, string id)
	{
		dialogContent[key] = id;
	}

	/// <summary>
	/// Asks the store for the product; the answer comes in a later frame and is passed to the
	/// callback as (status, result). False when a payment is still processing.
	/// </summary>
	public bool StartPayment(MstPaymentProduct.Data data, Action<int, PaymentResult> callback)
	{
		if (IsProcessing || data == null)
		{
			return false;
		}
		IsProcessing = true;
		StartCoroutine(waitStore(callback));
		return true;
	}

	/// <summary>The store's answer: not purchased, so there is no result to report.</summary>
	IEnumerator waitStore(Action<int, PaymentResult> callback)
	{
		yield return null;
		IsProcessing = false;
		showDialog(DialogKey.failed);
		if (callback != null)
		{
			callback((int)DialogKey.failed, null);
		}
	}

	void showDialog(DialogKey key)
	{
		string id;
		if (!dialogContent.TryGetValue(key, out id))
		{
			return;
		}
		string mes = Messages.get(messageTransform != null ? messageTransform : transform, id);
		if (!string.IsNullOrEmpty(mes))
		{
			DialogController.setActive(mes.Split(','), () => { DialogController.setActive(false); });
		}
	}
}
