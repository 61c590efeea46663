/*
 * Performs a gacha draw request and reports the outcome. It posts gacha_id and discharge_number
 * and builds gachaMainResult from the raw response before parsing. OnDataStatus stores any status
 * code, and OnLoad then picks between onFinish with the result and onWarning with that code.
 * WarningMessage turns one of those codes into a dialog.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;

public class LoadJsons_GachaMain : ILoadJsonUserNlib<JsonData_GachaMain, JsonData_GachaMain>
{
    /// <summary>
    /// Codes understood by WarningMessage; none (0) is the value OnLoad treats as success.
    /// </summary>
    public enum DataStatus
    {
        under_inventory = 211001,
        under_cost = 211002,
        outofdata = 211003,
        none = 0,
    }

    public int gacha_id = 1;
    public int discharge_number = 1;

    public System.Action onError;
    public System.Action<GachaMainResult> onFinish;
    public GachaMainResult gachaMainResult;
    public System.Action<int> onDataStatus;
	public System.Action<int> onWarning;

	/// <summary>
	/// Last status passed to OnDataStatus. It starts at none and is never reset here, so a reused
	/// instance keeps an earlier code.
	/// </summary>
	int datastatus = 0;

    #region override

    public override string getMyApiName ()
    {
        return ApiTarget.Name.GachaMain.ToString ();
    }


	public override void OnLoad ()
	{
        // Only a present response with result_code 0 reaches either callback; otherwise just the
        // base handler runs.
        if (response_container != null && response_container.result_code == 0)
        {
            if (datastatus == (int)LoadJsons_GachaMain.DataStatus.none)
            {
                if (onFinish != null)
                {
                    // The owner profile reload is issued only when onFinish is set, right after
                    // the callback runs.
                    onFinish (gachaMainResult);
                    LoadStreamPolling.Create<LoadJsons_OwnerProfile> (LoadJsons_OwnerProfile.GetInstance () as LoadJsons_OwnerProfile, 0f);
                }
            }
            else
            {
				if (onWarning != null)
				{
					// A nonzero status, e.g. 211002 (under_cost), goes to onWarning instead, and
					// gachaMainResult is not delivered.
					onWarning (datastatus);
				}
            }
        }

		base.OnLoad ();
	}

	public override void OnError (object message)
	{
		if (onError != null) {
			onError ();
		}
		base.OnError (message);
	}

	public override void OnDataStatus (int status)
	{
		this.datastatus = status;
		base.OnDataStatus (status);
	}

	protected override void setParamExtension (ref ISetting val)
	{
		base.setParamExtension (ref val);
	}

	#endregion

    #region implemented abstract members of ILoadJsonUserNlib

    protected override  Dictionary<string, object> getNlibPostParameter()
    {
        var param = new Dictionary<string, object>();
        param.Add("gacha_id",gacha_id);
        param.Add("discharge_number",discharge_number);
        
        return param;
    }

    #endregion


    protected override void setParamExtensionParseBefore<Tresult> (ref Tresult val)
    {
        var data = val as JsonData;

        // The result is built from the raw JSON here, and the value is handed back unchanged.
        gachaMainResult = new GachaMainResult(data);

        val = data as Tresult;
    }




    public static void WarningMessage (int status,System.Action closeAction = null)
    {
        // The Lobby_Gasha instance's transform is the lookup context for the messages, so that
        // entity must exist when this is called.
        var widget = LocationEntityBase<Lobby_Gasha>.getInstance().transform;

        bool flag;
        string[] text = null;

		switch ((LoadJsons_GachaMain.DataStatus)status)
        {
		case LoadJsons_GachaMain.DataStatus.under_inventory:
                // Each message must split on commas into at least three parts: the first two fill
                // the dialog and the third labels the submit button.
                text = Messages.get(widget, "GashaMain.under_inventory").Split(',');
                flag = true;
                break;
			case LoadJsons_GachaMain.DataStatus.under_cost:
                text = Messages.get(widget, "GashaMain.under_cost").Split(',');
                flag = true;
                break;
			case LoadJsons_GachaMain.DataStatus.outofdata:
                text = Messages.get(widget, "GashaMain.outofdata").Split(',');
                flag = true;
                break;
            // Any other code, including none, shows no dialog, and closeAction never runs.
            default:
                flag = false;
                break;
        }

        if (text != null && flag)
        {
            DialogController.setActive(new string[] { text[0], text[1] }, new Dictionary<DialogController.selector, DialogController.Customize>()
					{
						{ 
							DialogController.selector.submit, 
							new DialogController.Customize
							{
								text = text[2],
								action = () => { 
									// The dialog is closed first, then the optional closeAction
									// runs.
									DialogController.setActive(false);
                                    if (closeAction != null)
                                    {
                                        closeAction();
                                    }
								}
							} 
						}
					}
            );
        }
    }

    
}
