/*
 * Component whose only behaviour is showing or hiding its GameObject.
 */
using UnityEngine;

public class Rebirth : UIControllBase 
{
	public void SetView( bool flag )
	{
		NGUITools.SetActive( gameObject, flag );
	}
}
