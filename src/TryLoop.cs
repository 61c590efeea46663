/*
 * Next runs the check first and counts an attempt only when it passes. With max 20 it returns true
 * 20 times; max 0 or less means no limit, and setMethod must come first.
 */
using UnityEngine;
using System;

public class TryLoop
{
	private Func<bool> check_method = null;


	public int count = 0;
	public int max = 1;

	public TryLoop()
	{
        max = LoaderSetting.tryloop_max_try;
	}

	public TryLoop(int v)
	{
		max = v;
	}

	public TryLoop setMethod(Func<bool> m)
	{
		this.check_method = m;
		return this;
	}

	public bool Next()
	{
		return check_method() && (max <= 0 || ((++count) <= max));
	}
}
