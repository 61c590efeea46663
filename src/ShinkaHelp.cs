/*
 * Sends Event_Select_Back each frame while the ShinkaHelp lobby state exists with its back key
 * flag set; the flag isn't cleared here.
 */
using UnityEngine;

public class ShinkaHelp :UIControllBase 
{
	
	protected override void awakeControll ()
	{
		base.awakeControll ();
	}
	
	protected override void updateControll ()
	{
		base.updateControll ();
		LLState_Lobby_ShinkaHelp instance = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_ShinkaHelp>();
		if( instance != null && instance.onBackKey )
		{
			SendMessage( "Event_Select_Back" );
		}
	}
}
