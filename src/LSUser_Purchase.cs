/*
 * The Purchase location's load list holds only the purchase settings loader, whose limits
 * StartPayment checks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LSUser_Purchase<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		return new Type[] {
			typeof( LoadJsons_PurchaseSetting )
		};
	}
}
