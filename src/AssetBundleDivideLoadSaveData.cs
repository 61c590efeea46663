/*
 * Persists a single reboot flag through the save instance held by BackGroundFrame. read returns
 * null when there is no save instance or no stored record, and store writes a new record on each
 * call.
 */
using UnityEngine;

public class AssetBundleDivideLoadSaveData : ISavedata {

	private AssetBundleDivideLoadSaveData()
	{
		isReboot = false;
	}

	public bool isReboot {
		get ;
		set ;
	}

	public static AssetBundleDivideLoadSaveData read()
	{
		SaveGame sv = LocationDefault<BackGroundFrame>.getSaveInstance();
		if( sv == null ) return null;

		AssetBundleDivideLoadSaveData my = sv.Read< AssetBundleDivideLoadSaveData >();
		if( my == null ) return null;
		return my;
	}
	public static void store( bool b )
	{
		SaveGame sv = LocationDefault<BackGroundFrame>.getSaveInstance();
		if( sv == null ) return ;

		AssetBundleDivideLoadSaveData my = new AssetBundleDivideLoadSaveData();
		my.isReboot = b;
		sv.Store( my );
	}
}
