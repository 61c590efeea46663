/*
 * Declares the contract for a platform plugin: certificate checking, buffer compression, push and
 * local notifications, and app identity values. Behaviour comes from whichever class implements
 * it.
 */
using UnityEngine;

public interface IPluginInterface
{
    bool SetAuthFilename(string filename);
    void VerifySSL(string serverURL, byte[] publicKey, bool enableSSLCheck, bool skipSSLRootCheck);

    /// <summary>
    /// Both compression calls write into a caller-allocated output array, take explicit sizes for
    /// each buffer, and return an int.
    /// </summary>
    int GZInflate(byte[] outData, int outDataSize, byte[] inData, int inDataSize, bool nowrap);
    int GZDeflate(byte[] outData, int outDataSize, byte[] inData, int inDataSize, int level);

    void SetupRemoteNotification();
    byte[] GetDeviceToken();
    string GetPushIDString();

    /// <summary>
    /// Local notifications are addressed by a tag and integer id pair, but the bulk cancel takes
    /// ids alone.
    /// </summary>
    void CancelLocalNotification(string tag, int id);
    void CancelAllLocalNotifications(int[] ids);
    bool CheckScheduledNotification(string tag, int id);
    bool CheckReceivedNotification(string tag, int id);
    void ScheduleLocalNotification(AndroidNotification notification);
    string GetScheduledNotificationData(string tag, int id);
    void ClearLocalNotifications();

    string GetAppVersion();
    string CreateNewUuid();
    string GetKeyChainUser();
    void SetKeyChainUser(string uuid);
    void DeleteKeyChainUser();
}
