/*
 * TutorialBattleUI's load list holds just the tutorial message loader.
 */
using System;
using System.Collections.Generic;

public class LSUser_TutorialBattleUI<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List(){
		return new Type[]{
			typeof( LoadJsons_TutorialMessage )
		};
	}
};
