/*
 * Replaces two loader components on a GameObject, hands both an optional QuestDataCombine, and
 * queues a callback that runs once both have loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public static class QuestDataUtility{
	
	// 最後にロードしたデータ

	public static QuestDataCombine lastQuestDataCombine=null;

	public static void LoadToMasterAndTransaction<A,B>( GameObject hundle, QuestDataCombine q, Action callback ) where A:ILoadStreamUser where B:ILoadStreamUser{		
		Component t=null;		
		if( (t=hundle.GetComponent<A>())!=null )	UnityEngine.Object.Destroy(t);	
		if( (t=hundle.GetComponent<B>())!=null )	UnityEngine.Object.Destroy(t);
		
		A m = hundle.AddComponent<A>();		
		B c = hundle.AddComponent<B>();
		
		// ロード時の初期化
		if( q!=null ){
					
			lastQuestDataCombine = q;
			
			List<object> lo;		
			// setCategory is found by name through reflection on each component; the same
			// one-element argument list holding q serves both calls.
			MyRefretion.MethodInvoke<A>(typeof(A),"setCategory",m,(lo=new List<object>(){q}).ToArray() );
			MyRefretion.MethodInvoke<B>(typeof(B),"setCategory",c,lo.ToArray() );			
		}				
		// The callback's hash code names the queue entry, so equal delegates yield the same name.
		var funcname = callback.GetHashCode().ToString(); 
		
		Func<bool> checker = ()=>{
			return m.isLoaded() && c.isLoaded();
		}; 
		
		QueboxCollection.createQueboxAndAddQue( funcname , checker, callback );
	}
}
