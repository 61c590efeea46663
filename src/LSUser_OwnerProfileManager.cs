/*
 * Gives the owner profile location its load list: the tutorial master followed by the three
 * profile-side loaders from ReloadList().
 */
using System;
using System.Collections.Generic;
using System.Linq;

// --------------------------------------------
// データローディング
// --------------------------------------------

public class LSUser_OwnerProfileManager<T> : ILoadStreamUserCollection<T>
{
	/// <summary>
	/// ロードするjsonの一覧.
	/// </summary>
	public override Type[] List()
	{
		// ReloadList() is called here as well, so List() always holds its entries after the
		// tutorial master.
		return Enumerable.ToArray( Enumerable.Concat( new Type[]{
			typeof(LoadJsons_MstTutorial)
		}, ReloadList() )  );
	}
	
	/// <summary>
	/// ロード
	/// </summary>
	public Type[] ReloadList()
	{
		// A new array on each call; OwnerProfileManager re-adds these same components when it
		// reloads.
		return new Type[]{
			 typeof(LoadJsons_OwnerProfile),				// プロフィール
			 typeof(LoadJsons_GetPvpCustomizedHonorList),
			 typeof(LoadJsons_GetUrlList),
		};
	}
}
