using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The data layer: save data across a restart, the loader rules (data status, `:null`,
/// rows without index) and the server stand-in's status codes through the game's loaders.
/// </summary>
public class DataTests : GameTest
{
	string api;

	public DataTests()
	{
		api = GameServer.Server.Start().TrimEnd('/');
	}

	/// <summary>A new program start: the engine's memory is gone (the persistent folder stays), and so is the save handle.</summary>
	void Restart()
	{
		EngineLoop.Reset();
		ResetSaveHandle();
	}

	void CreateAccountAndLogin(GameObject go)
	{
		Load<LoadJsons_CreateAccount>(go);
		Load<LoadJsons_LoginCheck>(go);
		Assert.True(Account.isLogin);
	}

	[Fact]
	public void SavedDataIsBackAfterRestart_BrokenSaveIsReportedAndSkipped()
	{
		StartScene(api);
		Account.SaveAccount(new LoginCheckparams() { gameuser_id = "100000123", password = "pw", app_id = "app-1" });
		Account.SetUserUid("000100000123");
		Account.FinishTutorial();
		Account.SetDecideCharID(3);

		Restart();
		StartScene(api);
		Assert.Equal("100000123", Account.Param.gameuser_id);
		Assert.Equal("pw", Account.Param.password);
		Assert.True(Account.getTutorial.isFinish);
		Assert.Equal(3, Account.getTutorial.DecideCharID);
		Assert.Equal("000100000123", Account.getTutorial.userUidD12);

		// Broken saves, the tutorial's and the settings' (read as the audio starts, before the title): each reported in
		// the client log of the program's start, read as no save, and the game saves anew.
		var file = Directory.GetFiles(PersistentPath, "*TutorialLog*", SearchOption.AllDirectories).Single();
		File.WriteAllText(file, "<EncryptBrinenex><data>not a save</data>");
		File.WriteAllText(file.Replace("TutorialLog", "Savedata_OtherSettings"), "<EncryptBrinenex><data>not");
		Restart();
		Program.BuildScene(api);
		Assert.True(EngineLoop.RunUntil(TitleWaits, 600));
		Assert.False(Account.getTutorial.isFinish);
		Assert.Equal("100000123", Account.Param.gameuser_id);
		var log = string.Concat(Directory.GetFiles(Path.Combine(PersistentPath, "Log_v" + LoaderSetting.instance.LOG_DATA_VERSION)).Select(File.ReadAllText));
		// before the login the records carry the device's time ('*')
		Assert.Contains("BROKEN_SAVE,TutorialLog,*", log);
		Assert.Contains("BROKEN_SAVE,Savedata_OtherSettings,*", log);
		Account.FinishTutorial();
		Restart();
		StartScene(api);
		Assert.True(Account.getTutorial.isFinish);
	}

	[Fact]
	public void DataStatusOfTheServerReachesOnDataStatusAndTheCallStillLoads()
	{
		var go = StartScene(api);
		CreateAccountAndLogin(go);
		int status = 0;
		bool finished = false;
		var request = Load<LoadJsons_RequestFriend>(go, r => {
			r.gameuser_id = "200000002";	// already a friend in the server's player
			r.onDataStatus = s => status = s;
			r.onFinish = () => finished = true;
		});
		Assert.Equal((int)LoadJsons_RequestFriend.DataStatus.already_friend, status);
		Assert.Equal(0, request.response_container.result_code);
		Assert.True(finished);
	}

	[Fact]
	public void NullInAnAnswerIsReadAsMissing()
	{
		var go = StartScene(api);
		CreateAccountAndLogin(go);
		var list = Load<LoadJsons_Gachasetting>(go);
		Assert.Null(list.error);
		// The server sends "itemId": null for a gacha without ticket; the loader reads ":Missing" and sets 0.
		Assert.Contains(GachaSettingGetter.GetAll().Values, g => g.itemId == 0);
	}

	[Fact]
	public void TableRowsWithoutIndexAreKeyedByPosition()
	{
		var go = StartScene(api);
		var table = Load<LoadJsons_LobbyMonster>(go);
		Assert.Null(table.error);
		Assert.Equal(new[] { "0", "1", "2" }, table.GetAll().Keys.OrderBy(k => k).ToArray());
		Assert.Equal("kyouka", table.Get("1").name);
	}

	[Fact]
	public void ServerResultCodeGoesToOnErrorWithTheCode()
	{
		var go = StartScene(api);
		Account.SaveAccount(new LoginCheckparams() { gameuser_id = "999999999", password = "wrong", app_id = "app-x" });
		bool failed = false;
		var login = Load<LoadJsons_LoginCheck>(go, l => l.onError = () => failed = true);
		Assert.True(failed);
		Assert.False(login.isLoaded());
		Assert.Equal((int)LoadJsonsNlib_ErrorCode.Code.no_account, login.response_container.result_code);
		Assert.Contains(LoadRecoverActions.ActionType.toResetAccount, login.RecoverActions);
		Assert.False(Account.isLogin);
	}
}
