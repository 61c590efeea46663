/*
 * TestQuest's load list is empty, so no JSON is loaded.
 */
using System;
using System.Collections.Generic;

public class LSUser_TestQuest<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List(){
		return new Type[]{
		};
	}
}
