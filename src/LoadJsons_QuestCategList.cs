/*
 * Loads QuestCategList data and, after base parsing, turns the comma-separated pageInfoString into
 * the integer array pageInfo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable
/// <summary>
/// クエストカテゴリリスト ロードクラス。
/// </summary>
public class LoadJsons_QuestCategList : ILoadJsonUserDefault<QuestCategList>
{
	public LoadJsons_QuestCategList(){
		
	}

	protected override void setParamExtension( ref ISetting val )
	{
		base.setParamExtension( ref val );

		QuestCategList qr = val as QuestCategList;
		
		//マップ情報があるならば解析して足す
		if( !string.IsNullOrEmpty( qr.pageInfoString ) ){
			
			string[] vs = qr.pageInfoString.Split( new char[]{','} );
			
			List<int> li = new List<int>();
			foreach( string v in vs ){
				// For "3,12" pageInfo becomes {3, 12}; int.Parse throws on an empty or non-numeric
				// piece, such as the middle one in "1,,2".
				li.Add( int.Parse( v ) );
			}
			
			qr.pageInfo = li.ToArray();
		}
	}
}
