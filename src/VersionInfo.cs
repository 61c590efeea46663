/*
 * Puts a version string into this object's label, if it has one.
 */
using UnityEngine;

public class VersionInfo : MonoBehaviour
{
	void Awake()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			// Below level 2 the plugin's app version is used.
			if (LoaderSetting.instance.Debug_LoadPrefab_Level < 2)
				label.text = string.Format("VER.{0}", PluginInterface.GetAppVersion());
			else
				label.text = string.Format("VER.{0}", LoaderSetting.instance.CLIENT_VERSION);
		}
	}
}
