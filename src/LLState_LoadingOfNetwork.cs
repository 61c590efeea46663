using System;

/// <summary>
/// Loading indicator over the screen while a network call runs; the lobby's back button skips it.
/// </summary>
public class LLState_LoadingOfNetwork : LLState_Base<LoadingOfNetwork>
{
}
