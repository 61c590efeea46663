using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The server's answers that the login handles: an expired session, through the game's own loaders and recover
/// actions (maintenance: BootTests).
/// </summary>
public class ServerTests : GameTest
{
	readonly GameObject scene;

	public ServerTests()
	{
		scene = StartScene(GameServer.Server.Start().TrimEnd('/'));
	}

	[Fact]
	public void NewInstallGetsAnAccount_ASecondLoginReplacesTheSession_TheOldSessionIsRefused()
	{
		Load<LoadJsons_CreateAccount>(scene);
		Assert.True(Account.isAccount);
		Assert.Equal(GameServer.Server.State.Account["gameuser_id"].ToString(), Account.Param.gameuser_id);
		Load<LoadJsons_LoginCheck>(scene);
		var first = Account.Param.session_key;
		Assert.Equal("Player", Load<LoadJsons_OwnerProfile>(scene).GetAll()["0"].nickname);

		// Another device logs in with the same account: this one's session is no longer valid.
		var other = new GameServer.Request { Api = "LoginCheck", Player = GameServer.Server.State };
		other.Fields["gameuser_id"] = Account.Param.gameuser_id;
		other.Fields["password"] = Account.Param.password;
		GameServer.Server.Answer(other);
		var playlog = Load<LoadJsons_GetPlaylog>(scene);
		Assert.Equal((int)LoadJsonsNlib_ErrorCode.Code.session_error, playlog.response_container.result_code);
		Assert.Contains(LoadRecoverActions.ActionType.toLogin, playlog.RecoverActions);
		Assert.NotEqual(first, GameServer.Server.State.Account["session_key"].ToString());
	}
}
