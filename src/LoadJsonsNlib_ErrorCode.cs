using System;
using System.Collections.Generic;

/// <summary>
/// Server result codes shared by every API, each with the recover action that answers it. A code
/// not listed here is left to the loader (or retry/title by default).
/// </summary>
public static class LoadJsonsNlib_ErrorCode
{
	public enum Code
	{
		no_account = 100001,
		session_error = 100002,
		maintenance = 100003,
		version_up = 100004,
	}

	public static Dictionary<int, Action<ILoadStreamInfo>> List = new Dictionary<int, Action<ILoadStreamInfo>>()
	{
		{ (int)Code.no_account,		(info) => LoadRecoverActions.toResetAccount(info) },
		{ (int)Code.session_error,	(info) => LoadRecoverActions.toLogin(info) },
		{ (int)Code.maintenance,	(info) => LoadRecoverActions.toMaintenance(info) },
		{ (int)Code.version_up,		(info) => LoadRecoverActions.toVersionUp(info) },
	};
}
