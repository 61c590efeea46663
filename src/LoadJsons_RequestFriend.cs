/*
 * Sends a friend request for gameuser_id and relays each outcome to its own callback: onFinish on
 * load, onError on failure, and onDataStatus with the status code. Each callback runs before the
 * base handler.
 */
using System.Collections.Generic;
using LitJson;
using System;

public class LoadJsons_RequestFriend : ILoadJsonUserNlib<JsonData_RequestFriend, JsonData_RequestFriend>
{
    /// <summary>
    /// Codes 150001 and 150003 reuse the values of ReplyRequestFriend's max_value and
    /// friend_regist.
    /// </summary>
    public enum DataStatus
    {
        friend_max = 150001,
        already_friend = 150003,
        already_request = 150004,
    }

    public System.Action onFinish;
    public System.Action onError;
    public System.Action<int> onDataStatus;
    public string gameuser_id;
   
    public override void Awake ()
    {
        base.Awake ();
    }

    #region implemented abstract members of ILoadJsonUserNlib

    public override string getMyApiName()
    {
        return ApiTarget.Name.RequestFriend.ToString();
    }

    protected override Dictionary<string, object> getNlibPostParameter()
    {
        var param = new Dictionary<string, object>();
        param.Add("gameuser_id",gameuser_id);
        return param;
    }

    #endregion

    public override void OnError(object message)
    {
        if(onError != null)
        {
            onError();
        }
        base.OnError(message);
    }
    public override void OnLoad ()
    {
        if (onFinish != null)
        {
            onFinish();
        }
        base.OnLoad ();
    }

    public override void OnDataStatus(int status)
    {
        // The raw int is passed on unchanged, so a code outside DataStatus also reaches the
        // callback.
        if (onDataStatus != null)
        {
            onDataStatus(status);
        }
        base.OnDataStatus(status);
    }
}
