/// <summary>
/// Names of the server APIs; a loader sends Name.X.ToString() as the api parameter of its request.
/// </summary>
public class ApiTarget
{
	public enum Name
	{
		// account and session
		CreateAccount,
		LoginCheck,
		ClientLogNotification,
		// owner
		OwnerProfile,
		GetPlaylog,
		SetPlaylog,
		GetUrlList,
		GetPvpCustomizedHonorList,
		SetMoney,
		GetDeckDataAll,
		GetBannerList,
		GetLoginBonus,
		GetEventLoginBonus,
		RecoveryEnergy,
		RecoveryPvpEnergy,
		// inventory
		TrnMonster,
		TrnMonsterLibrary,
		TrnEquip,
		TrnEquipLibrary,
		TrnItem,
		TrnItemLibrary,
		// quest
		QuestListTrn,
		QuestListSubTrn,
		PublishStartQuest,
		UseQuestAp,
		QuestStart,
		CoopQuestStart,
		CoopQuestList,
		CoopQuestListSub,
		CoopCancelMatching,
		PvpQuestStart,
		PvpBossQuestStart,
		Pvp24QuestStart,
		Pvp24BossQuestStart,
		UsePvpDistrictProgressBp,
		UsePvpDistrictBossBp,
		UsePvpSurvivalProgressBp,
		UsePvpSurvivalBossBp,
		QuestEnd,
		PvpQuestEnd,
		PvpBossQuestEnd,
		PublishQuestContinueId,
		Pvp24QuestEnd,
		QuestContinue,
		GetQuestData,
		FixPvpSurvivalBossArrival,
		FixPvpSurvivalProgress,
		// monster
		InventoryCombineCards,
		InventoryFreeCombine,
		EquipCombineCards,
		CombineInventory,
		CombineInventoryItem,
		InventoryFreeLimitbreak,
		CombineEquip,
		CombineEquipItem,
		InventoryAwakeItem,
		EquipAwakeItem,
		SellInventory,
		SellEquip,
		SetDeckData,
		SetMainDeck,
		// friend
		RequestFriend,
		ReplyRequestFriend,
		StartFriendBattle,
		EndFriendBattle,
		// gacha
		GetGachaList,
		GetGachaPrizeList,
		GachaMain,
	}
}
