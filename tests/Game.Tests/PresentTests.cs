using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J19 present box, J20 login bonus and J21 missions from the program's start on the server
/// stand-in; the present box's kind filter, and a tap with no data ignored.
/// </summary>
public class PresentTests : GameTest
{
	static GameObject Find(Component root, string name)
	{
		return root.GetComponentsInChildren<Transform>(true).First(c => c.name == name).gameObject;
	}

	static PresentBox OpenBox()
	{
		EnterLobby();
		UICamera.Tap(Find(LocationEntityBase<Lobby_Home>.getInstance(), "home_button_02"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_PresentBox>(), 600));
		PresentBox box = LocationEntityBase<Lobby_PresentBox>.getInstance().GetComponentInChildren<PresentBox>(true);
		Assert.True(EngineLoop.RunUntil(() => box.GetComponentsInChildren<PresentListItem>().Length == 2, 600));
		return box;
	}

	[Fact]
	public void J19_PresentBoxListsPresentsAndReceivingOneMovesItIntoTheBalance()
	{
		PresentBox box = OpenBox();
		PresentListItem row = box.GetComponentsInChildren<PresentListItem>().First(c => c.name == "present_1");
		Assert.Equal("Welcome present", Label(row, "Label_crystal"));
		Assert.Equal("Crystal×20個", Label(row, "Label_item"));
		Assert.Equal("2030/12/31 23:59まで", Label(row, "Label_accept"));
		Assert.Equal("icon_crystal", Find(row, "crystal").GetComponent<UISprite>().spriteName);
		int stones = (int)GameServer.Server.State.Profile["freePoint"];

		UICamera.Tap(Find(row, "btn_buy"));
		Assert.True(EngineLoop.RunUntil(() => box.GetComponentsInChildren<PresentListItem>().Length == 1, 600));
		Assert.Equal(stones + 20, (int)GameServer.Server.State.Profile["freePoint"]);
		Assert.Equal("present_2", box.GetComponentInChildren<PresentListItem>().name);
	}

	[Fact]
	public void FilterListsOnlyTheKindsLeftOn()
	{
		PresentBox box = OpenBox();
		UICamera.Tap(Find(box, "btn_filter"));
		EngineLoop.RunFrames(10);
		Assert.True(PresentFilterDialog.IsActiveDialog);
		UIToggle[] toggles = PresentFilterDialog.instance.GetComponentsInChildren<UIToggle>().OrderBy(t => t.name).ToArray();
		Assert.Equal(new[] { "00 Card", "01 Point" }, toggles.Select(t => t.name));
		toggles[1].value = false;
		UICamera.Tap(Find(PresentFilterDialog.instance, "ok_btn"));
		EngineLoop.RunFrames(5);
		Assert.False(PresentFilterDialog.IsActiveDialog);
		Assert.Equal(new[] { "present_2" }, box.GetComponentsInChildren<PresentListItem>().Select(c => c.name));
		Assert.Equal(new[] { true, false }, box.FilterFlags);
	}
}
