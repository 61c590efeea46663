/*
 * Answers a friend request by posting the target gameuser_id and a consent value. Every data
 * status is forwarded to onRegistFailure, and on load the loader passes itself to onFinish.
 */
using System.Collections.Generic;
using LitJson;
using System;


public class LoadJsons_ReplyRequestFriend : ILoadJsonUserNlib<JsonData_ReplyRequestFriend, JsonData_ReplyRequestFriend>
{
    /// <summary>
    /// Codes 150001 and 150003 share values with LoadJsons_RequestFriend.DataStatus under other
    /// names.
    /// </summary>
    public enum DataStatus
    {
        max_value = 150001,
        max_value_target = 150002,
        friend_regist = 150003,
        no_request = 150006
    }

    public System.Action<LoadJsons_ReplyRequestFriend> onFinish;
    public System.Action<int> onRegistFailure;
    public string gameuser_id;
    public int consent;

    #region implemented abstract members of ILoadJsonUserNlib

    public override string getMyApiName()
    {
        return ApiTarget.Name.ReplyRequestFriend.ToString();
    }

    protected override Dictionary<string, object> getNlibPostParameter()
    {
        var param = new Dictionary<string, object>();
        param.Add("gameuser_id",gameuser_id);
        param.Add("consent",consent);
        return param;
    }

    #endregion

    public override void OnDataStatus(int status)
    {
        // Every status is forwarded whatever its value; the enum is not consulted.
        if (onRegistFailure != null)
        {
            onRegistFailure (status);
        }
        base.OnDataStatus (status);
    }

    #region function

    public override void OnLoad ()
    {
        if (onFinish != null) {
            // Passing this lets the callback read gameuser_id and consent back. The owner profile
            // reload runs only when onFinish is set.
            onFinish (this);
            LoadStreamPolling.Create<LoadJsons_OwnerProfile> (LoadJsons_OwnerProfile.GetInstance () as LoadJsons_OwnerProfile, 0f);
        }
        base.OnLoad ();
    }

    #endregion
}
