using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

/// <summary>
/// The native plug-in of the device. Compression and UUIDs are done here for real, the app
/// version comes from LoaderSetting and the keychain user is kept in PlayerPrefs.
/// Stand-in: notifications, the push token and SSL checks belong to a device; here they only
/// record what they are told (no device, nothing is shown or sent).
/// </summary>
public class PluginInterface : IPluginInterface
{
	static readonly string KEYCHAIN_USER = "PluginInterface.KeyChainUser";
	static PluginInterface instance;

	public static IPluginInterface Instance { get { return instance; } }

	/// <summary>Makes the plug-in ready; called once at boot.</summary>
	public static void Initialize()
	{
		if (instance == null) instance = new PluginInterface();
	}

	public static string GetAppVersion()
	{
		return LoaderSetting.instance.CLIENT_VERSION;
	}

	/// <summary>Opens the store page of the app.</summary>
	public static void LaunchAppStore(string bundleIdentifier)
	{
		Application.OpenURL(string.Format(LoaderSetting_Method.urltarget_instance.VERSIONUP_URL_ANDROID, bundleIdentifier));
	}

	//------------------------ recorded by the stand-in
	public string AuthFilename { get; private set; }
	public bool PushSetup { get; private set; }
	public readonly Dictionary<string, AndroidNotification> Scheduled = new Dictionary<string, AndroidNotification>();

	static string key(string tag, int id) { return tag + "." + id; }

	public bool SetAuthFilename(string filename) { AuthFilename = filename; return true; }
	public void VerifySSL(string serverURL, byte[] publicKey, bool enableSSLCheck, bool skipSSLRootCheck) { }

	public void SetupRemoteNotification() { PushSetup = true; }
	public byte[] GetDeviceToken() { return new byte[0]; }
	public string GetPushIDString() { return string.Empty; }

	public void CancelLocalNotification(string tag, int id) { Scheduled.Remove(key(tag, id)); }
	public void CancelAllLocalNotifications(int[] ids)
	{
		foreach (string k in new List<string>(Scheduled.Keys))
			if (Array.IndexOf(ids, Scheduled[k].id) >= 0) Scheduled.Remove(k);
	}
	public bool CheckScheduledNotification(string tag, int id) { return Scheduled.ContainsKey(key(tag, id)); }
	public bool CheckReceivedNotification(string tag, int id) { return false; }
	public void ScheduleLocalNotification(AndroidNotification notification) { Scheduled[key(notification.tag, notification.id)] = notification; }
	public string GetScheduledNotificationData(string tag, int id) { return CheckScheduledNotification(tag, id) ? tag : null; }
	public void ClearLocalNotifications() { Scheduled.Clear(); }

	//------------------------ real
	string IPluginInterface.GetAppVersion() { return GetAppVersion(); }

	/// <summary>Inflates zlib data (raw deflate when nowrap); the size written, or -1.</summary>
	public int GZInflate(byte[] outData, int outDataSize, byte[] inData, int inDataSize, bool nowrap)
	{
		try {
			using (MemoryStream src = new MemoryStream(inData, 0, inDataSize))
			using (Stream z = nowrap ? (Stream)new DeflateStream(src, CompressionMode.Decompress) : new ZLibStream(src, CompressionMode.Decompress)) {
				int total = 0, n;
				while (total < outDataSize && (n = z.Read(outData, total, outDataSize - total)) > 0) total += n;
				return total;
			}
		} catch (InvalidDataException) {
			return -1;
		}
	}

	/// <summary>Deflates into zlib data; the size written, or -1 when it does not fit.</summary>
	public int GZDeflate(byte[] outData, int outDataSize, byte[] inData, int inDataSize, int level)
	{
		using (MemoryStream dst = new MemoryStream()) {
			using (ZLibStream z = new ZLibStream(dst, level <= 1 ? CompressionLevel.Fastest : CompressionLevel.Optimal, true)) {
				z.Write(inData, 0, inDataSize);
			}
			if (dst.Length > outDataSize) return -1;
			dst.Position = 0;
			return dst.Read(outData, 0, (int)dst.Length);
		}
	}

	public string CreateNewUuid() { return Guid.NewGuid().ToString(); }

	public string GetKeyChainUser() { return PlayerPrefs.GetString(KEYCHAIN_USER, string.Empty); }
	public void SetKeyChainUser(string uuid) { PlayerPrefs.SetString(KEYCHAIN_USER, uuid); PlayerPrefs.Save(); }
	public void DeleteKeyChainUser() { PlayerPrefs.DeleteKey(KEYCHAIN_USER); PlayerPrefs.Save(); }
}
