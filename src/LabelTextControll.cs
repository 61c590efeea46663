using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LabelTextControll : MonoBehaviour 
{
	private UILabel[] wigetArray;
	private string	  wigetName;
	
	/// <summary>
	/// ラベルにテキスト設定
	/// </summary>
	/// <param name='name'>
	/// 拡張Widget名.
	/// </param>
	/// <param name='text'>
	/// 設定するテキスト.
	/// </param>
	/// <param name='idx'>
	/// The array index.
	/// -1 indicates that everything.
	/// </param>
	public void SetLabelText( string name , string text , int idx = -1 )
	{
		SetWidgetArray( name );
		
		if( wigetArray.Length <= 0 )		return;
		// An index past the end logs an error and writes to the first label instead. An index of
		// -1 writes to every match.
		if( wigetArray.Length <= idx )
		{
			Debug.LogError( "wigetArray index over" );
			idx = 0;
		}
		
		// すべて
		if( idx == -1 )
		{
			for( int i = 0 ; i < wigetArray.Length ; i++ )
			{
				wigetArray[i].text = text;
			}
		}
		// インデックス
		else
		{
			wigetArray[idx].text = text;
		}
	}
	
	/// <summary>
	/// 配列情報を作成
	/// </summary>
	/// <param name='name'>
	/// 拡張Widget名.
	/// </param>
	private void SetWidgetArray( string name )
	{
		// The label list is rebuilt only when the name changes, so widgets added later under the
		// same name are not picked up.
		if( wigetName == name )	return;
		
		wigetName = name;
		
		UIWidget[] 		uiWigets	= gameObject.GetComponentsInChildren<UIWidget>( true );
		List<UILabel>	uiLabelList = new List<UILabel>();
		
		for( int i = 0 ; i < uiWigets.Length ; i++ )
		{
			if( uiWigets[i].name == wigetName )
			{
				uiLabelList.Add( uiWigets[i].GetComponent<UILabel>() );
			}
		}
		
		wigetArray = uiLabelList.ToArray();
	}
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		UIWidget[] 	uiWigets = gameObject.GetComponentsInChildren<UIWidget>( true );
		Dictionary<string, string> paramList = MstDefinesGetter.GetCommon().param_name;
		
		for( int i = 0 ; i < uiWigets.Length ; i++ )
		{
			string text = null;
			// Every widget sharing a param_name key receives that same text.
			if( paramList.TryGetValue( uiWigets[i].name, out text ) )
			{
				SetLabelText( uiWigets[i].name , text );
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnDestroy()
	{
	}
}
