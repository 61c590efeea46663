/*
 * Tutorial's load list is empty, so no JSON is loaded.
 */
using System.Collections.Generic;
using System;

public class LSUser_Tutorial<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List(){
		return new Type[]{
		};
	}
}
