/*
 * Adds to the base container a delegate returning a string-keyed Tdata dictionary.
 */
using System;
using System.Collections.Generic;

public class extraPanel_container<Tdata> : extraPanel_container
{
	public Func<Dictionary<string, Tdata>> getCollection;
}
