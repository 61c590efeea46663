using UnityEngine;
using Xunit;

/// <summary>
/// J06 (battle) from a quest start: the continue id of the running quest and its statuses.
/// </summary>
public class BattleTests : GameTest
{
	[Fact]
	public void ContinueIdOnlyForTheRunningInstance()
	{
		EnterLobby();
		APEvent_Lobby_Dungeon.current_questsub = new QuestListSub() { mapId = "1", partId = "1", questId = "1", name = "Stage 1-1", stamina = 5 };
		APEvent_Lobby_Dungeon.StartQuest(null);
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<Quest>.getInstance() != null && LocationEntityBase<Quest>.getInstance().isProgressFinish, 1200));

		var running = Load<LoadJsons_PublishQuestContinueId>(Frame.gameObject, l => l.send_instanceId = 1);
		Assert.Null(running.error);
		Assert.False(string.IsNullOrEmpty(running.PCIDsetting.continueId));

		// Another instance than the running one, the running stage gone, no quest running.
		Assert.Equal(160010, Load<LoadJsons_PublishQuestContinueId>(Frame.gameObject, l => l.send_instanceId = 7).response_container.result_code);
		GameServer.Server.State.Data["quest"]["stage"] = "9_9";
		Assert.Equal(160006, Load<LoadJsons_PublishQuestContinueId>(Frame.gameObject, l => l.send_instanceId = 1).response_container.result_code);
		GameServer.Server.State.Data["quest"]["instanceId"] = 0;
		Assert.Equal(160002, Load<LoadJsons_PublishQuestContinueId>(Frame.gameObject, l => l.send_instanceId = 1).response_container.result_code);
	}
}
