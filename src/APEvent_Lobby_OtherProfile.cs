using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handler of the profile screen (its location and ProfileTop's object): back to the other menu,
/// the title screen, and the name typed into the profile's input, which is posted to the server.
/// </summary>
public class APEvent_Lobby_OtherProfile : APEvent_Lobby_ChildBase
{
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Other);
	}

	void Event_Select_Designation()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_OtherDesignation));
	}

	/// <summary>
	/// Posts the new name; once the server has set it, the profile and the header show it. A name
	/// the server refuses shows the error dialog and the old name stays.
	/// </summary>
	void Event_Name_Modify(string nickname)
	{
		var work = new GameObject();
		var load = work.AddComponent<LoadJsons_ChangeNickName>();
		load.nickname = nickname;
		QueboxCollection.createQueboxAndAddQue("Event_Name_Modify", () => load.isLoaded(), () =>
		{
			string[] word = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform, "APEvent_Lobby_OtherProfile.Event_Name_Modify").Split(',');
			if (load.data_status == 0)
			{
				ParameterUserProfile.OwnerProfile.nickname = LoadJsons_ChangeNickName.getChangeNickNameResult().nickname;
			}
			ProfileTop.SetUserName(ParameterUserProfile.OwnerProfile.nickname);
			var dic = new Dictionary<DialogController.selector, DialogController.Customize>()
			{
				{DialogController.selector.submit, new DialogController.Customize()
					{
						text = word[2],
						action = delegate() { DialogController.setActive(false); }
					}
				}
			};
			DialogController.setActive(word[0], load.data_status == 0 ? word[1] : word[3], dic);
			Destroy(work);
		});
	}
}
