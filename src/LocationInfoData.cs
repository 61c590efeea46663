/*
 * Static helpers over Unity's shared Input.location service that let callers start and stop
 * location tracking, check whether the user has it enabled, test its status and read the last fix
 * as one comma-separated string. The class keeps no state of its own; each method reads
 * Input.location directly, so SearchStart must run first for the status checks and GetLocationData
 * to give meaningful results.
 */
using System.Collections;
using UnityEngine;

public class LocationInfoData : MonoBehaviour 
{
	//-------------------------------------------------------------------------
	public static bool IsEable()
	{
		if (!Input.location.isEnabledByUser)
		{
			return(false);
		}
		return(true);
	}

	//-------------------------------------------------------------------------
	public static void SearchStart()
	{
		Input.location.Start();
	}

	//-------------------------------------------------------------------------
	public static void SearchStop()
	{
		Input.location.Stop();
	}

	//-------------------------------------------------------------------------
	public static bool isLoaded()
	{
		StartWait();
		// True once the status has left Initializing, which covers Running, Stopped and Failed, so
		// callers still need IsSuccess to tell a failure apart.
		return(Input.location.status != LocationServiceStatus.Initializing);
	}

	//-------------------------------------------------------------------------
	private static IEnumerator StartWait()
	{
		// Yields a one-second wait for each check while the service is still initializing.
		while (Input.location.status == LocationServiceStatus.Initializing) 
		{
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	//-------------------------------------------------------------------------
	public static bool IsSuccess()
	{
		bool result = false;
		// Any status other than Failed counts as success, so Stopped or Initializing also return
		// true.
		if (Input.location.status == LocationServiceStatus.Failed)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return(result);
	}

	//-------------------------------------------------------------------------
	public static string GetLocationData()
	{
		string buff = string.Empty;
		
		// Fields come out as latitude, longitude, altitude, horizontal accuracy, vertical accuracy
		// and timestamp, joined by commas with no trailing comma; a Failed status yields an empty
		// string.
		if (Input.location.status != LocationServiceStatus.Failed)
		{
			//	緯度
			buff += Input.location.lastData.latitude.ToString() + ",";
			//	経度
			buff += Input.location.lastData.longitude.ToString() + ",";
			//	標高
			buff += Input.location.lastData.altitude.ToString() + ",";
			//	水平誤差
			buff += Input.location.lastData.horizontalAccuracy.ToString() + ",";
			//	標高誤差
			buff += Input.location.lastData.verticalAccuracy.ToString() + ",";
			//	タイムスタンプ
			buff += Input.location.lastData.timestamp.ToString();
		}
		return(buff);
	}
}
