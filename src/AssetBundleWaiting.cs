/*
 * An empty location placeholder that registers no messages and returns no component name.
 */
using UnityEngine;

public class AssetBundleWaiting : LocationDefault<AssetBundleWaiting>
{
	public AssetBundleWaiting()
	{
	}

	public override void setMessageTable()
	{
	}

	public override string AutoComponentName()
	{
		return null;
	}
};
