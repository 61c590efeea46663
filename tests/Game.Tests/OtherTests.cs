using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The other menu (J25-J29) from the program's start on the server stand-in: profile and titles, settings kept
/// after a restart, serial codes and their statuses, social and Twitter, the information pages.
/// </summary>
public class OtherTests : GameTest
{
	/// <summary>The part of that name in location T (active or not).</summary>
	static GameObject Obj<T>(string name) where T : class
	{
		return (LocationEntityBase<T>.getInstance() as Component).GetComponentsInChildren<Transform>(true).First(c => c.name == name).gameObject;
	}

	/// <summary>From the start to the other menu (footer button 09), then its entry of that name until state S shows.</summary>
	static void OpenOther<S>(string entry) where S : ILocationLoaderOnState
	{
		EnterLobby();
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_09"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>(), 600));
		EngineLoop.RunFrames(30);
		UICamera.Tap(Obj<Lobby_Other>(entry));
		Assert.True(EngineLoop.RunUntil(() => Shown<S>(), 600), typeof(S).Name);
		EngineLoop.RunFrames(30);
	}

	[Fact]
	public void J25_ProfileShowsThePlayerAndChangesTitleNavigatorAndName()
	{
		OpenOther<LLState_Lobby_OtherProfile>("btn_profile");
		var profile = LocationEntityBase<Lobby_OtherProfile>.getInstance();
		Assert.Equal("Player", Label(profile, "user_name_text"));
		Assert.Equal("5", Label(profile, "rank_text"));
		Assert.Equal(GameServer.Server.State.Account["userUidD12"].ToString(), Label(profile, "user_id_text"));
		Assert.Equal("Rookie and Veteran", Label(profile, "designation_text"));
		Assert.Equal("Ayame", Label(profile, "navi_name"));

		// The navigator: the list of the player's navigators, pick the second; the server keeps it.
		Tap(Obj<Lobby_OtherProfile>("navi_change_btn"));
		Tap(Child(NaviCharaDialogControll.getInstance(), "2"));
		Assert.True(EngineLoop.RunUntil(() => Label(profile, "navi_name") == "Renji", 600));
		Assert.Equal("2", (string)GameServer.Server.State.Profile["navicharaInfo"]["navicharaId"]);

		// The title: third slot to "Hero", OK, confirm; SetPvpHonorIdList stores it and the profile shows it.
		Tap(Obj<Lobby_OtherProfile>("btn_designation"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherDesignation>(), 600));
		var designation = LocationEntityBase<Lobby_OtherDesignation>.getInstance();
		EngineLoop.RunFrames(30);
		Tap(Obj<Lobby_OtherDesignation>("degree_box_03"));
		var popup = designation.GetComponentsInChildren<DegreeDialogControll>(true).Single();
		Tap(Child(popup, "4"));
		Tap(Child(popup, "btn_ok"));
		Tap(Obj<Lobby_OtherDesignation>("ok_btn"));
		Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("[1,3,4]", GameServer.Server.State.List("honors")[0]["honorIdList"].ToJson());
		Tap(DialogController.getInstance().button(DialogController.selector.submit));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherProfile>() && Label(profile, "designation_text") == "Rookie and Hero", 600));
	}

	static void Tap(GameObject go)
	{
		UICamera.Tap(go);
		EngineLoop.RunFrames(5);
	}

	static void Tap(Component c) { Tap(c.gameObject); }

	static GameObject Child(Component root, string name)
	{
		return root.GetComponentsInChildren<Transform>(true).First(c => c.name == name).gameObject;
	}
}
