using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The other menu from the program's start on the server stand-in: profile and titles, settings kept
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
		Tap<LLState_Lobby_Other>(Part("footer_button_09"));
		Tap<S>(Obj<Lobby_Other>(entry));
	}

	[Fact]
	public void ProfileShowsThePlayerAndChangesTitleAndNavigator()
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

		// The title: third slot to "Hero", cancel: the screen opened again shows the saved one; "Hero" again, OK, confirm;
		// SetPvpHonorIdList stores it and the profile shows it.
		Tap<LLState_Lobby_OtherDesignation>(Obj<Lobby_OtherProfile>("btn_designation"));
		var designation = LocationEntityBase<Lobby_OtherDesignation>.getInstance();
		Tap(Obj<Lobby_OtherDesignation>("degree_box_03"));
		var popup = designation.GetComponentsInChildren<DegreeDialogControll>(true).Single();
		Tap(Child(popup, "4"));
		Tap(Child(popup, "btn_ok"));
		Assert.Equal("Hero", Label(designation, "degree_box_03"));
		Tap<LLState_Lobby_OtherProfile>(Obj<Lobby_OtherDesignation>("cancel_btn"));
		Tap<LLState_Lobby_OtherDesignation>(Obj<Lobby_OtherProfile>("btn_designation"));
		Assert.Equal("Veteran", Label(designation, "degree_box_03"));
		Tap(Obj<Lobby_OtherDesignation>("degree_box_03"));
		Tap(Child(popup, "4"));
		Tap(Child(popup, "btn_ok"));
		Tap(Obj<Lobby_OtherDesignation>("ok_btn"));
		Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("[1,3,4]", GameServer.Server.State.List("honors")[0]["honorIdList"].ToJson());
		Tap(DialogController.getInstance().button(DialogController.selector.submit));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherProfile>() && Label(profile, "designation_text") == "Rookie and Hero", 600));
	}

	[Fact]
	public void SettingsSaveEachChoicePostPushChoicesOnlyWhenChangedAndStayAfterRestart()
	{
		OpenOther<LLState_Lobby_OtherSettings>("btn_settings");
		Assert.True(Toggle("btn_lp_on"));
		Assert.False(Toggle("auto_base"));
		Assert.Equal(1f, Obj<Lobby_OtherSettings>("Slider_bgm").GetComponent<UISlider>().value);

		// Unchanged push choices post nothing when the screen is left.
		// An on/off pair is one choice: the other side goes off, and pressing the side that is on keeps it on.
		Tap(Obj<Lobby_OtherSettings>("btn_effect_off"));
		Assert.False(Toggle("btn_effect_on"));
		Tap(Obj<Lobby_OtherSettings>("btn_effect_off"));
		Assert.True(Toggle("btn_effect_off"));
		Tap(Obj<Lobby_OtherSettings>("auto_base"));
		Tap(Obj<Lobby_OtherSettings>("btn_bgm"));
		Thread.Sleep(500);
		Tap(Part("footer_button_09"));
		Assert.True(EngineLoop.RunUntil(() => !Shown<LLState_Lobby_OtherSettings>(), 600));
		EngineLoop.RunFrames(60);
		Assert.DoesNotContain(GameServer.Server.Log, l => l.StartsWith("GameSetting"));

		// A changed push choice is posted as "info*lp*event" when the screen is left.
		Tap(Obj<Lobby_Other>("btn_settings"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherSettings>(), 600));
		Tap(Obj<Lobby_OtherSettings>("btn_lp_off"));
		Thread.Sleep(500);
		Tap(Part("footer_button_09"));
		Assert.True(EngineLoop.RunUntil(() => (string)GameServer.Server.State.Data["push_notification"] == "1*0*1", 600));

		// A new start of the program: the screen shows the saved choices.
		Restart();
		OpenOther<LLState_Lobby_OtherSettings>("btn_settings");
		Assert.False(Toggle("btn_effect_on"));
		Assert.True(Toggle("btn_effect_off"));
		Assert.True(Toggle("auto_base"));
		Assert.True(Toggle("btn_lp_off"));
		Assert.False(Toggle("btn_bgm"));
		Assert.Equal(0f, Obj<Lobby_OtherSettings>("Slider_bgm").GetComponent<UISlider>().value);
	}

	[Fact]
	public void SerialCodeOfACampaignIsPostedAndItsRewardGoesToThePresentBox()
	{
		OpenSerialInput();
		Assert.Equal("Serial campaign", Label(LocationEntityBase<Lobby_OtherSerialInput>.getInstance(), "title_Label"));
		int presents = GameServer.Server.State.List("presents").Count;

		Assert.Equal("The code was accepted. Your reward is in the present box.", SendCode("WELCOME2026"));
		Assert.Contains(GameServer.Server.Log, l => l.StartsWith("SerialCode") && l.Contains("cp_id=1") && l.Contains("code=WELCOME2026"));
		Assert.Equal(presents + 1, GameServer.Server.State.List("presents").Count);
		Tap(DialogController.getInstance().button(DialogController.selector.submit));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherSerial>(), 600));
	}

	[Fact]
	public void SerialCodeEmptyAsksForOneAndEachStatusShowsItsMessage()
	{
		OpenSerialInput();
		Assert.Equal("Please enter a serial code.", SendCode(""));
		Assert.DoesNotContain(GameServer.Server.Log, l => l.StartsWith("SerialCode"));

		var statuses = new[] {
			new[] { "USEDCODE1", "This code has already been used." },		// 250005
			new[] { "OTHERCP1", "This code is for another campaign." },		// 250003
			new[] { "NOSUCHCODE", "This code does not exist." },			// 250001
			new[] { "OLDCODE1", "This campaign has ended." },				// 250002
			new[] { "BAD-CODE!", "The code could not be accepted." },		// any other status
		};
		foreach (var s in statuses) {
			Tap(DialogController.getInstance().button(DialogController.selector.submit));
			Assert.Equal(s[1], SendCode(s[0]));
		}
		// 250004: a second code of a campaign the player has used a code of.
		Tap(DialogController.getInstance().button(DialogController.selector.submit));
		SendCode("WELCOME2026");
		Tap(DialogController.getInstance().button(DialogController.selector.submit));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherSerial>(), 600));
		Tap(Obj<Lobby_OtherSerial>("1"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherSerialInput>(), 600));
		Assert.Equal("You have already used a code of this campaign.", SendCode("SPRING2026"));
		Assert.True(Shown<LLState_Lobby_OtherSerialInput>());
	}

	[Fact]
	public void ReviewLinkRewardsOnceToThePresentBoxAndTwitterSignsInThenTweetsTheTypedText()
	{
		OpenOther<LLState_Lobby_OtherSocial>("btn_social");
		int presents = GameServer.Server.State.List("presents").Count;
		Tap(Obj<Lobby_OtherSocial>("btn_review"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.OpenedURLs.Contains("market://details?id=game"), 600));
		Assert.Contains(GameServer.Server.Log, l => l.StartsWith("SocialLinkage") && l.Contains("social_type=0"));
		Assert.Equal(presents + 1, GameServer.Server.State.List("presents").Count);
		Tap(Obj<Lobby_OtherSocial>("btn_review"));
		EngineLoop.RunFrames(60);
		Assert.Equal(2, GameServer.Server.Log.Count(l => l.StartsWith("SocialLinkage")));
		Assert.Equal(presents + 1, GameServer.Server.State.List("presents").Count);

		// Twitter: the tweet button waits for the sign-in (Auth shows the PIN field, Approval takes the PIN).
		Tap(Obj<Lobby_OtherSocial>("btn_twitter"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherTwitter>(), 600));
		EngineLoop.RunFrames(10);
		Assert.False(Obj<Lobby_OtherTwitter>("btn_twitter").GetComponent<UIButton>().isEnabled);
		Assert.False(Obj<Lobby_OtherTwitter>("field_pin").activeSelf);
		Tap(Obj<Lobby_OtherTwitter>("btn_auth"));
		Assert.True(Obj<Lobby_OtherTwitter>("field_pin").activeSelf);
		UICamera.Tap(Obj<Lobby_OtherTwitter>("field_pin_base").GetComponentInChildren<UIInput>().gameObject);
		EngineLoop.TypeText("1234567");
		EngineLoop.RunFrames(3);
		Tap(Obj<Lobby_OtherTwitter>("btn_approval"));
		Assert.True(Obj<Lobby_OtherTwitter>("btn_twitter").GetComponent<UIButton>().isEnabled);

		// The tweet: the text is confirmed in a dialog, then handed to the service.
		string text = Label(LocationEntityBase<Lobby_OtherTwitter>.getInstance(), "Label_twitter_string");
		Assert.Equal("I am playing now! #game", text);
		Tap(Obj<Lobby_OtherTwitter>("btn_twitter"));
		Assert.True(DialogController.IsActiveDialog);
		Assert.Equal(text, Label(DialogController.getInstance(), "message"));
		int tweets = TwitterCaller.Tweets.Count;
		Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.Equal(tweets + 1, TwitterCaller.Tweets.Count);
		Assert.Equal(text, TwitterCaller.Tweets.Last());

		// what the player types is tweeted; an empty text does nothing
		UICamera.Tap(Obj<Lobby_OtherTwitter>("twitter_message"));
		EngineLoop.TypeText("Hello");
		EngineLoop.RunFrames(3);
		Tap(Obj<Lobby_OtherTwitter>("btn_twitter"));
		Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.Equal("Hello", TwitterCaller.Tweets.Last());
		UICamera.Tap(Obj<Lobby_OtherTwitter>("twitter_message"));
		EngineLoop.TypeText("\b\b\b\b\b");
		EngineLoop.RunFrames(3);
		Tap(Obj<Lobby_OtherTwitter>("btn_twitter"));
		Assert.False(DialogController.IsActiveDialog);
		Assert.Equal(tweets + 2, TwitterCaller.Tweets.Count);

		// A friend invite's tweet shows the invite's text, though the screen was opened and typed in before.
		Thread.Sleep(500);
		Tap(Part("footer_button_08"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Friend>(), 600));
		EngineLoop.RunFrames(30);
		Tap(Obj<Lobby_Friend>("btn_invite"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_FriendInvite>(), 600));
		EngineLoop.RunFrames(30);
		Tap(Obj<Lobby_FriendInvite>("btn_tweet"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherTwitter>(), 600));
		string invite = "Play with me! My ID is " + GameServer.Server.State.Account["gameuser_id"] + ".";
		Assert.Equal(invite, Label(LocationEntityBase<Lobby_OtherTwitter>.getInstance(), "Label_twitter_string"));
		// It is tweeted with the sign-in made before; the other menu's Twitter shows the default wording again.
		EngineLoop.RunFrames(10);
		Tap(Obj<Lobby_OtherTwitter>("btn_twitter"));
		Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.Equal(invite, TwitterCaller.Tweets.Last());
		Thread.Sleep(500);
		Tap<LLState_Lobby_Other>(Part("footer_button_09"));
		Tap<LLState_Lobby_OtherSocial>(Obj<Lobby_Other>("btn_social"));
		Tap<LLState_Lobby_OtherTwitter>(Obj<Lobby_OtherSocial>("btn_twitter"));
		Assert.Equal(text, Label(LocationEntityBase<Lobby_OtherTwitter>.getInstance(), "Label_twitter_string"));
	}

	[Fact]
	public void TwitterKeepsItsSignInAfterTheLobbyIsLeftForAQuest()
	{
		OpenOther<LLState_Lobby_OtherSocial>("btn_social");
		Tap(Obj<Lobby_OtherSocial>("btn_twitter"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherTwitter>(), 600));
		EngineLoop.RunFrames(10);
		Tap(Obj<Lobby_OtherTwitter>("btn_auth"));
		UICamera.Tap(Obj<Lobby_OtherTwitter>("field_pin_base").GetComponentInChildren<UIInput>().gameObject);
		EngineLoop.TypeText("1234567");
		EngineLoop.RunFrames(3);
		Tap(Obj<Lobby_OtherTwitter>("btn_approval"));

		// A quest retired from its battle menu makes the lobby again; its Twitter screen still tweets with the sign-in.
		APEvent_Lobby_Dungeon.current_questsub = new QuestListSub() { mapId = "1", partId = "1", questId = "1", name = "Stage 1-1", stamina = 5 };
		APEvent_Lobby_Dungeon.current_deck = 1;
		APEvent_Lobby_Dungeon.StartQuest(null);
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null
			&& SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		UICamera.Tap(GameObject.Find("manu_button"));
		EngineLoop.RunFrames(1);
		UICamera.Tap(GameObject.Find("btn_retire"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && LLState_Lobby.isProgressFinishAll() && Shown<LLState_Lobby_Home>(), 1200));
		EngineLoop.RunFrames(30);
		Thread.Sleep(500);
		Tap<LLState_Lobby_Other>(Part("footer_button_09"));
		Tap<LLState_Lobby_OtherSocial>(Obj<Lobby_Other>("btn_social"));
		Tap<LLState_Lobby_OtherTwitter>(Obj<Lobby_OtherSocial>("btn_twitter"));
		EngineLoop.RunFrames(10);
		int tweets = TwitterCaller.Tweets.Count;
		Tap(Obj<Lobby_OtherTwitter>("btn_twitter"));
		Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.Equal(tweets + 1, TwitterCaller.Tweets.Count);
	}

	[Fact]
	public void InformationPagesOpenTheirWebPageAndTheProfilePostsANewName()
	{
		OpenOther<LLState_Lobby_OtherInquiry>("btn_inquiry");
		string pages = GameServer.Server.BaseUrl + "webview/assets/webview/";
		Assert.True(EngineLoop.RunUntil(() => Page<Lobby_OtherInquiry>() == pages + "inquiry.html?1", 600));
		Thread.Sleep(500);
		Tap(Part("footer_button_09"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>(), 600));

		// The windows over the menu: each shows its page; the page (or the close button) closes it.
		var windows = new[] {
			new object[] { "btn_help", typeof(LLState_Lobby_OtherHelp), "help.html" },
			new object[] { "btn_faq", typeof(LLState_Lobby_OtherFaq), "faq.html" },
			new object[] { "btn_credit", typeof(LLState_Lobby_OtherCredit), "credit.html" },
			new object[] { "btn_fund", typeof(LLState_Lobby_OtherFund), "fund.html" },
			new object[] { "btn_agreement", typeof(LLState_Lobby_OtherUserAgreement), "terms.html" },
		};
		foreach (var w in windows) {
			Tap(Obj<Lobby_Other>((string)w[0]));
			Type state = (Type)w[1];
			Assert.True(EngineLoop.RunUntil(() => Shown(state), 600), state.Name);
			GameObject area = Frame.getAdditionStateInstance(state).location_instance.transform.Find("webview_area").gameObject;
			Assert.True(EngineLoop.RunUntil(() => area.GetComponent<WebViewObject>() != null && area.GetComponent<WebViewObject>().url == pages + w[2] + "?1", 600), state.Name);
			area.GetComponent<WebViewObject>().CallFromJS("close");
			Assert.Null(Frame.getAdditionStateInstance(state));
		}
		Tap(Obj<Lobby_Other>("btn_specific"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherSpecific>(), 600));
		Assert.True(EngineLoop.RunUntil(() => Page<Lobby_OtherSpecific>() == pages + "tokushoho.html?1", 600));
		Tap(Obj<Lobby_OtherSpecific>("btn_close"));
		Assert.Null(Frame.getAdditionStateInstance<LLState_Lobby_OtherSpecific>());

		// Name change: the name typed on the name change page (the profile's name part) is posted and shown.
		Tap(Obj<Lobby_Other>("btn_name"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherNameModify>(), 600));
		GameObject input = Obj<Lobby_OtherNameModify>("user_change_btn");
		UICamera.Tap(input);
		EngineLoop.TypeText(new string('\b', 10) + "Ken\n");
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("Your name was changed.", Label(DialogController.getInstance(), "message"));
		Assert.Equal("Ken", (string)GameServer.Server.State.Profile["nickname"]);
		EngineLoop.RunFrames(2);
		Assert.Equal("Ken", Label(ParameterUserProfile.instance, "name"));
		Assert.Equal("Ken", Label(LocationEntityBase<Lobby_OtherNameModify>.getInstance(), "user_name_text"));
	}

	[Fact]
	public void ANewNameHoldingColonNullIsPostedAndShownAsTyped()
	{
		OpenOther<LLState_Lobby_OtherNameModify>("btn_name");
		UICamera.Tap(Obj<Lobby_OtherNameModify>("user_change_btn"));
		EngineLoop.TypeText(new string('\b', 10) + "Ken:null\n");
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("Your name was changed.", Label(DialogController.getInstance(), "message"));
		EngineLoop.RunFrames(2);
		Assert.Equal("Ken:null", Label(ParameterUserProfile.instance, "name"));
	}

	[Fact]
	public void IdIssuePageShowsTheAccountsTransferIdAndBackReturnsToTheMenu()
	{
		OpenOther<LLState_Lobby_OtherIdIssued>("btn_takeover");
		Assert.Equal("Data transfer", Label(LocationEntityBase<Lobby>.getInstance(), "text"));
		Assert.Equal(GameServer.Server.State.Account["userUidD12"].ToString(), Label(LocationEntityBase<Lobby_OtherIdIssued>.getInstance(), "user_id_text"));
		Thread.Sleep(500);
		Tap(Part("btn_back"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>() && !Shown<LLState_Lobby_OtherIdIssued>(), 600));
		// The device's back key does the same.
		EngineLoop.RunFrames(30);
		UICamera.Tap(Obj<Lobby_Other>("btn_takeover"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherIdIssued>(), 600));
		EngineLoop.RunFrames(30);
		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>() && !Shown<LLState_Lobby_OtherIdIssued>(), 600));
	}

	/// <summary>The URL the web view of location T's webview_area was told to load, or null.</summary>
	static string Page<T>() where T : class
	{
		WebViewObject view = Obj<T>("webview_area").GetComponent<WebViewObject>();
		return view != null ? view.url : null;
	}

	/// <summary>From the start to the serial input of the campaign row "1".</summary>
	static void OpenSerialInput()
	{
		OpenOther<LLState_Lobby_OtherSerial>("btn_serial");
		Assert.Equal("2030/12/31 23:59", Label(Obj<Lobby_OtherSerial>("1").transform, "limit"));
		Tap(Obj<Lobby_OtherSerial>("1"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherSerialInput>(), 600));
		EngineLoop.RunFrames(10);
		Assert.Equal("2030/12/31 23:59", Label(LocationEntityBase<Lobby_OtherSerialInput>.getInstance(), "serial_limit"));
	}

	/// <summary>Types the code into the field (over what is there), presses the button, and returns the dialog's message.</summary>
	static string SendCode(string code)
	{
		UICamera.Tap(Obj<Lobby_OtherSerialInput>("field_serial").GetComponentInChildren<UIInput>().gameObject);
		EngineLoop.TypeText(new string('\b', 16) + code);
		EngineLoop.RunFrames(3);
		Tap(Obj<Lobby_OtherSerialInput>("btn_input"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		return Label(DialogController.getInstance(), "message");
	}

	static bool Toggle(string name)
	{
		return Obj<Lobby_OtherSettings>(name).GetComponent<UIToggle>().value;
	}

	/// <summary>
	/// A new start of the program on the same device and server: the engine's memory and the program's statics are
	/// gone (the settings screen keeps its save handle and values in statics), the saved files stay.
	/// </summary>
	static void Restart()
	{
		EngineLoop.Reset();
		ResetSaveHandle();
		Type game = typeof(Account).Assembly.GetType("APEvent_Lobby_OtherSettings");
		foreach (string f in new[] { "savesetting", "settings", "settings_old" }) game.GetField(f).SetValue(null, null);
		typeof(LocationDefault<BackGroundFrame>).GetField("saveInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		typeof(BackGroundFrame).GetField("firstWait", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		AssetBundleDLFromXML.Reset();
		Singleton<QueboxCollection>.ClearInstance();
		Singleton<Messages>.ClearInstance();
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
