using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The server's answers that the login handles (J01): maintenance and an expired session, through the game's own
/// loaders and recover actions.
/// </summary>
public class ServerTests : GameTest
{
	readonly GameObject scene;

	public ServerTests()
	{
		var api = GameServer.Server.Start().TrimEnd('/');
		scene = new GameObject("BackGroundFrame");
		var setting = scene.AddComponent<LoaderSetting>();
		// inspector values of the scene: save paths by name, every log kind
		setting.setting_AssetBundleLoad = new Setting_AssetBundleLoad() { USE_HASH_OF_FILEPATH = false };
		setting.setting_LogActivity = new Setting_LogActivity();
		scene.AddComponent<UrlTarget>().Api = api;
		scene.AddComponent<AppLogger>();
		scene.AddComponent<BackGroundFrame>();
	}

	public override void Dispose()
	{
		GameServer.Server.Maintenance = false;
		base.Dispose();
	}

	T Load<T>(Action<T> setup = null) where T : ILoadStreamUser
	{
		var loader = scene.AddComponent<T>();
		if (setup != null) setup(loader);
		Assert.True(EngineLoop.RunUntil(() => loader.isLoaded() || loader.error != null, 600), typeof(T) + " did not answer");
		return loader;
	}

	[Fact]
	public void J01_MaintenanceFlagSendsTheLoginToTheMaintenanceScreen_AfterItTheLoginPasses()
	{
		Load<LoadJsons_CreateAccount>();
		GameServer.Server.Maintenance = true;
		var login = Load<LoadJsons_LoginCheck>();
		Assert.Equal((int)LoadJsonsNlib_ErrorCode.Code.maintenance, login.response_container.result_code);
		Assert.Contains(LoadRecoverActions.ActionType.toMaintenance, login.RecoverActions);
		Assert.True(BackGroundFrame.additive_state_list.OfType<LLState_ServerMaintenance>().Any()
			|| BackGroundFrame.getInstance().getAdditionStateInstance<LLState_ServerMaintenance>() != null);
		Assert.False(Account.isLogin);

		GameServer.Server.Maintenance = false;
		Load<LoadJsons_LoginCheck>();
		Assert.True(Account.isLogin);
	}

	[Fact]
	public void J01_NewInstallGetsAnAccount_ASecondLoginReplacesTheSession_TheOldSessionIsRefused()
	{
		Load<LoadJsons_CreateAccount>();
		Assert.True(Account.isAccount);
		Assert.Equal(GameServer.Server.State.Account["gameuser_id"].ToString(), Account.Param.gameuser_id);
		Load<LoadJsons_LoginCheck>();
		var first = Account.Param.session_key;
		Assert.Equal("Player", Load<LoadJsons_OwnerProfile>().GetAll()["0"].nickname);

		// Another device logs in with the same account: this one's session is no longer valid.
		var other = new GameServer.Request { Api = "LoginCheck", Player = GameServer.Server.State };
		other.Fields["gameuser_id"] = Account.Param.gameuser_id;
		other.Fields["password"] = Account.Param.password;
		GameServer.Server.Answer(other);
		var playlog = Load<LoadJsons_GetPlaylog>();
		Assert.Equal((int)LoadJsonsNlib_ErrorCode.Code.session_error, playlog.response_container.result_code);
		Assert.Contains(LoadRecoverActions.ActionType.toLogin, playlog.RecoverActions);
		Assert.NotEqual(first, GameServer.Server.State.Account["session_key"].ToString());
	}
}
