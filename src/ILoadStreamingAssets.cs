using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Turns downloaded text into the loader's result type (LoadJsons, LoadJsonsPlaneType,
/// LoadXmlStream). A parse failure throws; the loader reports it through OnError.
/// </summary>
public abstract class ILoadStreamingAssets
{
	/// <summary>Result (JsonData_*) types whose requests show no loading dialog.</summary>
	public static List<Type> HiddenLoadingList = new List<Type>();

	protected abstract void ExecuteAction<T>(Action<T> callback, string str) where T : class;

	protected abstract void ExecuteAction<T>(Action<T> callback, WWW www) where T : class;

	public void Parse<T>(Action<T> callback, WWW www) where T : class {
		ExecuteAction<T>(callback, www);
	}

	public void Parse<T>(Action<T> callback, string str) where T : class {
		ExecuteAction<T>(callback, str);
	}
}
