/*
 * Drives the client side of starting a quest. Each request step adds a loader component to the
 * current location object, fills it from a QuestCheckTelegram, and queues a continuation that
 * checks the server result and calls the next step. stepCallQuestStart chains these: publish a
 * start ID, spend AP or BP for the game mode, then send the mode's start request.
 * createInitBreakSaveData and SaveBreakParam record progress along the way so an interrupted start
 * can resume. The telegram is the shared state: start_id and the per-mode result data are written
 * by earlier steps and read by later ones, including StartQuestFinalize, which saves the returned
 * battle setup. startQuestErrorProc turns failing result codes into dialogs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestStart
{
	public delegate void ErrFunc(int status);

	private static Action errorFunc_noaction;

	private static Action errorFunc_withretry;

	/// <summary>
	/// Entry points for stepCallQuestStart. Each later value skips the steps before it, so a caller
	/// picks the first step that has not yet completed. INVALID matches no case, so nothing runs.
	/// </summary>
	public enum StartQuestStep
	{
		INVALID = -1,
		STARTID_PUBLISH,
		USE_POINT,
		STARTQUEST,
		OLD_STARTQUEST
	}

	/// <summary>
	/// Selects the button layout in startQuestErrorProc: one button that returns to boot, one
	/// button that only closes, or a retry/boot pair. noAction is the default for listed codes that
	/// set no type.
	/// </summary>
	private enum errorDialogType
	{
		returnTitle,
		noAction,
		RetryOrTitle
	}

	/// <summary>
	/// Returns the active location's GameObject, checking DummyLocation before LoginCheck. It
	/// returns null when neither exists, and every loader that AddComponents onto it would then
	/// throw.
	/// </summary>
	public static GameObject getLocationObject()
	{
		// Only the first existing instance is used. When both exist, the LoginCheck object is
		// never returned.
		GameObject result = null;
		if (LocationEntityBase<DummyLocation>.getInstance() != null)
		{
			result = LocationEntityBase<DummyLocation>.getInstance().gameObject;
		}
		else if (LocationEntityBase<LoginCheck>.getInstance() != null)
		{
			result = LocationEntityBase<LoginCheck>.getInstance().gameObject;
		}
		return result;
	}

	/// <summary>
	/// Runs the start chain from a given step, so an interrupted start can resume mid-way. The full
	/// order is: publish start ID, save resume data, spend energy/BP, record STAMINA_USE, then
	/// start the quest. Resuming at USE_POINT or STARTQUEST relies on telegram.start_id already
	/// being set.
	/// </summary>
	public static void stepCallQuestStart(QuestCheckTelegram telegram, StartQuestStep step, Action _callback, Action errorFunc)
	{
		// Each step is asynchronous: its call returns once the request is queued, and the next
		// step runs only from the previous step's success continuation. A step that fails never
		// calls the next one.
		switch (step)
		{
		case StartQuestStep.STARTID_PUBLISH:
			callPublishStartQuest(telegram, delegate
			{
				// Resume data is written before anything is spent, so a crash after spending can
				// still be recovered with this start ID.
				createInitBreakSaveData(telegram);
				callUseStamina(telegram, delegate
				{
					// Progress is recorded right after spending succeeds. A resume then skips
					// straight to STARTQUEST instead of spending again.
					SaveBreakParam(telegram, Define.eBattleProgress.STAMINA_USE);
					callQuestStart(telegram, _callback, errorFunc);
				}, errorFunc);
			}, errorFunc);
			break;
		// Publishing is skipped, so start_id must already be set, for example from a restored
		// record. callUseStamina ends the chain when it is empty.
		case StartQuestStep.USE_POINT:
			callUseStamina(telegram, delegate
			{
				SaveBreakParam(telegram, Define.eBattleProgress.STAMINA_USE);
				callQuestStart(telegram, _callback, errorFunc);
			}, errorFunc);
			break;
		// Used when spending has already succeeded. No resume or progress record is written on
		// this path before the start request.
		case StartQuestStep.STARTQUEST:
			callQuestStart(telegram, _callback, errorFunc);
			break;
		// This step starts the quest without a spend step. It still refreshes the resume record,
		// which needs start_id to be set.
		case StartQuestStep.OLD_STARTQUEST:
			createInitBreakSaveData(telegram);
			callQuestStart(telegram, _callback, errorFunc);
			break;
		}
	}

	/// <summary>
	/// Asks the server for a new start ID for this quest and stores it in telegram.start_id before
	/// calling _callback. Every later step sends or checks that ID.
	/// </summary>
	public static void callPublishStartQuest(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		// A new loader component is added to the location object on every call, and the request
		// parameters are copied from the telegram onto it.
		LoadJsons_PublishStartQuest loadJsons_PublishStartQuest = getLocationObject().AddComponent<LoadJsons_PublishStartQuest>();
		loadJsons_PublishStartQuest.map_id = telegram.mapid;
		loadJsons_PublishStartQuest.part_id = telegram.partid;
		loadJsons_PublishStartQuest.quest_id = telegram.questid;
		// Normal mode sends stamina type 1. Every other mode sends 2.
		loadJsons_PublishStartQuest.stamina_type = (LoadJsons_PublishStartQuest.StaminaType)((telegram.gamemode != Define.eGameMode.Normal) ? 2 : 1);
		// A missing friend sends null here, while the start calls below send string.Empty for the
		// same case.
		loadJsons_PublishStartQuest.helper_id = ((telegram.friend == null) ? null : telegram.friend.gameuserId);
		loadJsons_PublishStartQuest.telegram = telegram;
		// The loader holds errorFunc directly, because the continuation below has no failure
		// branch of its own.
		loadJsons_PublishStartQuest.errorFunc = errorFunc;
		Action startresult = delegate
		{
			// A missing response container counts as code 0, so success then depends only on
			// getQuestStartResult being non-null.
			int resultCode = (ILoadJsonUserNlib<JsonData_PublishStartQuest, PublishStartQuestResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_PublishStartQuest, PublishStartQuestResult>.GetInstance().response_container.result_code;
			PublishStartQuestResult questStartResult = LoadJsons_PublishStartQuest.getQuestStartResult();
			// On failure the callback is skipped and the chain stops. Error reporting is left to
			// errorFunc, which the loader holds.
			if (questStartResult != null && resultCode == 0)
			{
				// start_id is stored before _callback, so the resume record and the spend request
				// that follow read the new value.
				telegram.start_id = questStartResult.startId;
				_callback();
			}
		};
		// The queue runs the continuation only after isLoaded() reports true. The continuation
		// runs after the request has finished, not when it is queued.
		QueboxCollection.createQueboxAndAddQue("PublishStartQuest", () => loadJsons_PublishStartQuest.isLoaded(), delegate
		{
			startresult();
		});
	}

	/// <summary>
	/// Routes the spend to the request for the telegram's mode. The chosen call runs _callback once
	/// the server accepts the spend.
	/// </summary>
	public static void callUseStamina(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		// Spending cannot proceed without a start number. The screen mask is lifted and the chain
		// ends without calling either callback.
		if (string.IsNullOrEmpty(telegram.start_id))
		{
			ScreenMaskController.setActive(false, "LLState_QuestCheck");
			return;
		}
		// FriendBattle and any other mode have no case here, so neither callback runs and the
		// chain stalls at this point.
		switch (telegram.gamemode)
		{
		case Define.eGameMode.Normal:
			callUseAP(telegram, _callback, errorFunc);
			break;
		case Define.eGameMode.Pvp23Ghost:
			callUse23GhostBP(telegram, _callback, errorFunc);
			break;
		case Define.eGameMode.Pvp23Boss:
			callUse23BossBP(telegram, _callback, errorFunc);
			break;
		case Define.eGameMode.Pvp24Ghost:
			callUse24GhostBP(telegram, _callback, errorFunc);
			break;
		case Define.eGameMode.Pvp24Boss:
			callUse24BossBP(telegram, _callback, errorFunc);
			break;
		}
	}

	/// <summary>
	/// Spends AP for a Normal quest. The request identifies the quest by map, part and quest id,
	/// plus the published start ID.
	/// </summary>
	public static void callUseAP(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_UseQuestAp loadJsons_UseQuestAp = getLocationObject().AddComponent<LoadJsons_UseQuestAp>();
		loadJsons_UseQuestAp.map_id = telegram.mapid;
		loadJsons_UseQuestAp.part_id = telegram.partid;
		loadJsons_UseQuestAp.quest_id = telegram.questid;
		loadJsons_UseQuestAp.start_id = telegram.start_id;
		loadJsons_UseQuestAp.telegram = telegram;
		loadJsons_UseQuestAp.errorFunc = errorFunc;
		Action startresult = delegate
		{
			// The result code comes from the static GetInstance for this JSON/result pair, not
			// from the loader component created above.
			int resultCode = (ILoadJsonUserNlib<JsonData_UseQuestAp, UseQuestApResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_UseQuestAp, UseQuestApResult>.GetInstance().response_container.result_code;
			// Code 160016 is accepted alongside 0, the same as in every stamina/BP call. Any other
			// code leaves the chain here, and the loader's errorFunc is responsible for handling
			// it.
			if (resultCode == 0 || resultCode == 160016)
			{
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("UseAp", () => loadJsons_UseQuestAp.isLoaded(), delegate
		{
			startresult();
		});
	}

	/// <summary>
	/// Spends BP for a mode 23 ghost battle. The district is sent from telegram.districtIndex, not
	/// from telegram.district_id.
	/// </summary>
	public static void callUse23GhostBP(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_UsePvpDistrictProgressBp loadJsons_UsePvpDistrictProgressBp = getLocationObject().AddComponent<LoadJsons_UsePvpDistrictProgressBp>();
		// When this is reached through callUseStamina, start_id is non-empty, because that method
		// returns early otherwise.
		loadJsons_UsePvpDistrictProgressBp.start_id = telegram.start_id;
		loadJsons_UsePvpDistrictProgressBp.district_id = telegram.districtIndex;
		loadJsons_UsePvpDistrictProgressBp.timer_id = telegram.timer_id;
		loadJsons_UsePvpDistrictProgressBp.telegram = telegram;
		loadJsons_UsePvpDistrictProgressBp.errorFunc = errorFunc;
		Action startresult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_UsePvpDistrictProgressBp, UseBpResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_UsePvpDistrictProgressBp, UseBpResult>.GetInstance().response_container.result_code;
			if (resultCode == 0 || resultCode == 160016)
			{
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("UsePvpDistrictProgressBp", () => loadJsons_UsePvpDistrictProgressBp.isLoaded(), delegate
		{
			startresult();
		});
	}

	/// <summary>
	/// Mode 23 boss spend. It works like the ghost spend, but it also sends the quest id.
	/// </summary>
	public static void callUse23BossBP(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_UsePvpDistrictBossBp loadJsons_UsePvpDistrictBossBp = getLocationObject().AddComponent<LoadJsons_UsePvpDistrictBossBp>();
		loadJsons_UsePvpDistrictBossBp.start_id = telegram.start_id;
		loadJsons_UsePvpDistrictBossBp.timer_id = telegram.timer_id;
		loadJsons_UsePvpDistrictBossBp.quest_id = telegram.questid;
		loadJsons_UsePvpDistrictBossBp.district_id = telegram.districtIndex;
		loadJsons_UsePvpDistrictBossBp.telegram = telegram;
		loadJsons_UsePvpDistrictBossBp.errorFunc = errorFunc;
		Action startresult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_UsePvpDistrictBossBp, UseBpResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_UsePvpDistrictBossBp, UseBpResult>.GetInstance().response_container.result_code;
			if (resultCode == 0 || resultCode == 160016)
			{
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("UsePvpDistrictBossBp", () => loadJsons_UsePvpDistrictBossBp.isLoaded(), delegate
		{
			startresult();
		});
	}

	/// <summary>
	/// Mode 24 ghost spend. It is keyed by ranking_id instead of district and timer.
	/// </summary>
	public static void callUse24GhostBP(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_UsePvpSurvivalProgressBp loadJsons_UsePvpSurvivalProgressBp = getLocationObject().AddComponent<LoadJsons_UsePvpSurvivalProgressBp>();
		loadJsons_UsePvpSurvivalProgressBp.start_id = telegram.start_id;
		loadJsons_UsePvpSurvivalProgressBp.ranking_id = telegram.ranking_id;
		loadJsons_UsePvpSurvivalProgressBp.telegram = telegram;
		loadJsons_UsePvpSurvivalProgressBp.errorFunc = errorFunc;
		Action startresult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_UsePvpSurvivalProgressBp, UseBpResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_UsePvpSurvivalProgressBp, UseBpResult>.GetInstance().response_container.result_code;
			if (resultCode == 0 || resultCode == 160016)
			{
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("UsePvpSurvivalProgressBp", () => loadJsons_UsePvpSurvivalProgressBp.isLoaded(), delegate
		{
			startresult();
		});
	}

	/// <summary>
	/// Mode 24 boss spend. It sends part and quest ids along with ranking_id, but no map id.
	/// </summary>
	public static void callUse24BossBP(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_UsePvpSurvivalBossBp loadJsons_UsePvpSurvivalBossBp = getLocationObject().AddComponent<LoadJsons_UsePvpSurvivalBossBp>();
		loadJsons_UsePvpSurvivalBossBp.start_id = telegram.start_id;
		loadJsons_UsePvpSurvivalBossBp.part_id = telegram.partid;
		loadJsons_UsePvpSurvivalBossBp.quest_id = telegram.questid;
		loadJsons_UsePvpSurvivalBossBp.ranking_id = telegram.ranking_id;
		loadJsons_UsePvpSurvivalBossBp.telegram = telegram;
		loadJsons_UsePvpSurvivalBossBp.errorFunc = errorFunc;
		Action startresult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_UsePvpSurvivalBossBp, UseBpResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_UsePvpSurvivalBossBp, UseBpResult>.GetInstance().response_container.result_code;
			if (resultCode == 0 || resultCode == 160016)
			{
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("UsePvpSurvivalBossBp", () => loadJsons_UsePvpSurvivalBossBp.isLoaded(), delegate
		{
			startresult();
		});
	}

	/// <summary>
	/// Picks the start request for the mode. Unlike callUseStamina, it has a FriendBattle case. Any
	/// other mode runs nothing, and neither callback is called.
	/// </summary>
	public static void callQuestStart(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		switch (telegram.gamemode)
		{
		case Define.eGameMode.Normal:
			callQuestStartNormal(telegram, _callback, errorFunc);
			break;
		case Define.eGameMode.Pvp23Ghost:
			callPvpQuestStart(telegram, _callback, errorFunc);
			break;
		case Define.eGameMode.Pvp23Boss:
			callPvpBossQuestStart(telegram, _callback, errorFunc);
			break;
		case Define.eGameMode.Pvp24Ghost:
			callPvp24QuestStart(telegram, _callback, errorFunc);
			break;
		case Define.eGameMode.Pvp24Boss:
			callPvp24BossQuestStart(telegram, _callback, errorFunc);
			break;
		case Define.eGameMode.FriendBattle:
			callFriendBattleStart(telegram, _callback, errorFunc);
			break;
		}
	}

	/// <summary>
	/// Sends the Normal start with the chosen deck and start ID. On success the result goes into
	/// QuestStartResultData, which StartQuestFinalize reads for Normal mode.
	/// </summary>
	public static void callQuestStartNormal(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_QuestStart component = getLocationObject().AddComponent<LoadJsons_QuestStart>();
		component.map_id = telegram.mapid;
		component.part_id = telegram.partid;
		component.quest_id = telegram.questid;
		// A missing friend sends string.Empty here, not null.
		component.gameUserId = ((telegram.friend != null) ? telegram.friend.gameuserId : string.Empty);
		component.select_deck = telegram.selectDeck;
		component.mSendStartID = telegram.start_id;
		component.telegram = telegram;
		component.errorFunc = errorFunc;
		Action startResult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_QuestStart, QuestStartResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_QuestStart, QuestStartResult>.GetInstance().response_container.result_code;
			QuestStartResult questStartResult = LoadJsons_QuestStart.getQuestStartResult();
			// Success needs both a result object and code 0. Unlike the spend calls, 160016 is not
			// accepted here.
			if (questStartResult != null && resultCode == 0)
			{
				telegram.QuestStartResultData = questStartResult;
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("callQuestStart", () => component.isLoaded(), delegate
		{
			startResult();
		});
	}

	/// <summary>
	/// Unlike the other start calls, this method never invokes _callback on success. It switches
	/// straight to the quest state, which also sets next_state directly.
	/// </summary>
	public static void callQuestStartMatching(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		// The coop start sends partner_ids but no start ID or helper. Nothing in this method
		// publishes or spends first.
		LoadJsons_CoopQuestStart component = getLocationObject().AddComponent<LoadJsons_CoopQuestStart>();
		component.map_id = telegram.mapid;
		component.part_id = telegram.partid;
		component.quest_id = telegram.questid;
		component.select_deck = telegram.selectDeck;
		component.partner_ids = telegram.partner_ids;
		component.telegram = telegram;
		component.errorFunc = errorFunc;
		Action startResult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_CoopQuestStart, QuestStartResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_CoopQuestStart, QuestStartResult>.GetInstance().response_container.result_code;
			QuestStartResult questStartResult = LoadJsons_CoopQuestStart.getQuestStartResult();
			if (questStartResult != null && resultCode == 0)
			{
				// The helper list from the server replaces the telegram's friend, so later saves
				// use the matched partners.
				telegram.friend = questStartResult.helperList;
				// StartQuestFinalize sets the same two notify-cancel flags.
				LocalPush.CancelStaminaPushNotify = true;
				LocalPush.CancelStaminaPushNotifyBP = true;
				telegram.QuestStartResultData = questStartResult;
				BackGroundFrame.next_state = new LLState_Quest(telegram, false);
				SystemBase<AudioManager2>.Instance.StopBGM(1f);
			}
		};
		QueboxCollection.createQueboxAndAddQue("CoopQuestStart", () => component.isLoaded(), delegate
		{
			startResult();
		});
	}

	/// <summary>
	/// Mode 23 ghost start. It sends district, timer, rival and rival helper ids with the start ID,
	/// and on success the result goes into PvpQuestStartResultData.
	/// </summary>
	public static void callPvpQuestStart(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_PvpQuestStart component = getLocationObject().AddComponent<LoadJsons_PvpQuestStart>();
		component.district_id = telegram.districtIndex;
		component.timer_id = telegram.timer_id;
		component.map_id = telegram.mapid;
		component.part_id = telegram.partid;
		component.quest_id = telegram.questid;
		component.select_deck = telegram.selectDeck;
		component.rival_gameuser_id = telegram.rival_id;
		component.rival_helper_id = telegram.rivalFriend_id;
		component.helper_id = ((telegram.friend != null) ? telegram.friend.gameuserId : string.Empty);
		component.mSendStartID = telegram.start_id;
		component.telegram = telegram;
		component.errorFunc = errorFunc;
		Action startResult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_PvpQuestStart, PvPQuestStartResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_PvpQuestStart, PvPQuestStartResult>.GetInstance().response_container.result_code;
			PvPQuestStartResult pvpQuestStartResult = LoadJsons_PvpQuestStart.getPvpQuestStartResult();
			if (pvpQuestStartResult != null && resultCode == 0)
			{
				telegram.PvpQuestStartResultData = pvpQuestStartResult;
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("PvpQuestStart", () => component.isLoaded(), delegate
		{
			startResult();
		});
	}

	/// <summary>
	/// Mode 23 boss start. No rival fields are sent, and on success the result goes into
	/// PvpBossQuestStartResultData.
	/// </summary>
	public static void callPvpBossQuestStart(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_PvpBossQuestStart component = getLocationObject().AddComponent<LoadJsons_PvpBossQuestStart>();
		component.district_id = telegram.districtIndex;
		component.timer_id = telegram.timer_id;
		component.map_id = telegram.mapid;
		component.part_id = telegram.partid;
		component.quest_id = telegram.questid;
		component.select_deck = telegram.selectDeck;
		component.helper_id = ((telegram.friend != null) ? telegram.friend.gameuserId : string.Empty);
		component.mSendStartID = telegram.start_id;
		component.telegram = telegram;
		component.errorFunc = errorFunc;
		Action startResult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_PvpBossQuestStart, PvPBossQuestStartResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_PvpBossQuestStart, PvPBossQuestStartResult>.GetInstance().response_container.result_code;
			PvPBossQuestStartResult pvpBossQuestStartResult = LoadJsons_PvpBossQuestStart.getPvpBossQuestStartResult();
			if (pvpBossQuestStartResult != null && resultCode == 0)
			{
				telegram.PvpBossQuestStartResultData = pvpBossQuestStartResult;
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("PvpBossQuestStart", () => component.isLoaded(), delegate
		{
			startResult();
		});
	}

	/// <summary>
	/// Mode 24 ghost start. It is keyed by ranking_id instead of district and timer, and it still
	/// sends rival and rival helper ids.
	/// </summary>
	public static void callPvp24QuestStart(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_Pvp24QuestStart component = getLocationObject().AddComponent<LoadJsons_Pvp24QuestStart>();
		component.map_id = telegram.mapid;
		component.part_id = telegram.partid;
		component.quest_id = telegram.questid;
		component.select_deck = telegram.selectDeck;
		component.rival_gameuser_id = telegram.rival_id;
		component.rival_helper_id = telegram.rivalFriend_id;
		component.helper_id = ((telegram.friend != null) ? telegram.friend.gameuserId : string.Empty);
		component.mSendStartID = telegram.start_id;
		component.ranking_id = telegram.ranking_id;
		component.telegram = telegram;
		component.errorFunc = errorFunc;
		Action startResult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_Pvp24QuestStart, PvP24QuestStartResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_Pvp24QuestStart, PvP24QuestStartResult>.GetInstance().response_container.result_code;
			PvPQuestStartResult pvpQuestStartResult = LoadJsons_Pvp24QuestStart.getPvpQuestStartResult();
			if (pvpQuestStartResult != null && resultCode == 0)
			{
				// This shares PvpQuestStartResultData with mode 23 ghost, which is why
				// StartQuestFinalize handles Pvp23Ghost and Pvp24Ghost in one branch.
				telegram.PvpQuestStartResultData = pvpQuestStartResult;
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("Pvp24QuestStart", () => component.isLoaded(), delegate
		{
			startResult();
		});
	}

	public static void callPvp24BossQuestStart(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_Pvp24BossQuestStart component = getLocationObject().AddComponent<LoadJsons_Pvp24BossQuestStart>();
		component.map_id = telegram.mapid;
		component.part_id = telegram.partid;
		component.quest_id = telegram.questid;
		component.select_deck = telegram.selectDeck;
		component.helper_id = ((telegram.friend != null) ? telegram.friend.gameuserId : string.Empty);
		component.mSendStartID = telegram.start_id;
		component.ranking_id = telegram.ranking_id;
		component.telegram = telegram;
		component.errorFunc = errorFunc;
		Action startResult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_Pvp24BossQuestStart, PvP24BossQuestStartResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_Pvp24BossQuestStart, PvP24BossQuestStartResult>.GetInstance().response_container.result_code;
			PvP24BossQuestStartResult pvp24QuestStartResult = LoadJsons_Pvp24BossQuestStart.getPvp24QuestStartResult();
			if (pvp24QuestStartResult != null && resultCode == 0)
			{
				// This writes the same field as mode 23 boss, so StartQuestFinalize reads both
				// boss modes from PvpBossQuestStartResultData.
				telegram.PvpBossQuestStartResultData = pvp24QuestStartResult;
				_callback();
			}
		};
		// This queue key is shared with callPvpBossQuestStart.
		QueboxCollection.createQueboxAndAddQue("PvpBossQuestStart", () => component.isLoaded(), delegate
		{
			startResult();
		});
	}

	/// <summary>
	/// The FriendBattle start sends only the quest, deck and rival, with no start ID or helper.
	/// callUseStamina has no case for this mode.
	/// </summary>
	public static void callFriendBattleStart(QuestCheckTelegram telegram, Action _callback, Action errorFunc)
	{
		LoadJsons_FriendBattleStart component = getLocationObject().AddComponent<LoadJsons_FriendBattleStart>();
		component.map_id = telegram.mapid;
		component.part_id = telegram.partid;
		component.quest_id = telegram.questid;
		component.select_deck = telegram.selectDeck;
		component.rival_gameuser_id = telegram.rival_id;
		component.telegram = telegram;
		component.errorFunc = errorFunc;
		Action startResult = delegate
		{
			int resultCode = (ILoadJsonUserNlib<JsonData_FriendBattleStart, FriendBattleStartResult>.GetInstance().response_container == null) ? 0 : ILoadJsonUserNlib<JsonData_FriendBattleStart, FriendBattleStartResult>.GetInstance().response_container.result_code;
			FriendBattleStartResult friendBattleStartResult = LoadJsons_FriendBattleStart.getFriendBattleStartResult();
			if (friendBattleStartResult != null && resultCode == 0)
			{
				telegram.FrinedBattleStartResultData = friendBattleStartResult;
				_callback();
			}
		};
		QueboxCollection.createQueboxAndAddQue("FrinedBattleStart", () => component.isLoaded(), delegate
		{
			startResult();
		});
	}

	/// <summary>
	/// Creates or refreshes the resume record with this start's parameters, then marks progress as
	/// START_ID_PUBLISH. When start_id is empty, it writes nothing and only lifts the screen mask.
	/// </summary>
	public static void createInitBreakSaveData(QuestCheckTelegram telegram)
	{
		// The same empty-start_id guard as in callUseStamina, so an OLD_STARTQUEST resume without
		// an ID still goes on to callQuestStart with nothing saved.
		if (string.IsNullOrEmpty(telegram.start_id))
		{
			ScreenMaskController.setActive(false, "LLState_QuestCheck");
			return;
		}
		SaveGame saveInstance = LocationDefault<BackGroundFrame>.getSaveInstance();
		// A null result selects the create branch below. An existing record is updated in place
		// and stored again.
		ReturnQuestSaveData returnQuestSaveData = saveInstance.Read<ReturnQuestSaveData>();
		if (returnQuestSaveData == null)
		{
			// Only a new record gets its version set here. The update branch keeps whatever
			// version was stored.
			returnQuestSaveData = new ReturnQuestSaveData
			{
				version = QuestSaveUtil.current_version,
				StartID = telegram.start_id,
				selectDeck = telegram.selectDeck,
				rival_gameuser_id = telegram.rival_id,
				rival_helper_id = telegram.rivalFriend_id,
				friend_id = ((telegram.friend == null) ? string.Empty : telegram.friend.gameuserId),
				frinedPoint = ((telegram.friend == null) ? 0 : telegram.friend.point),
				StageName = telegram.questName,
				gamemode = telegram.gamemode,
				district_id = telegram.district_id,
				districtIndex = telegram.districtIndex,
				timer_id = telegram.timer_id,
				ranking_id = telegram.ranking_id
			};
		}
		else
		{
			// Battle setup fields such as PlayerSetting are not touched here. StartQuestFinalize
			// writes them later for the modes it handles.
			returnQuestSaveData.StartID = telegram.start_id;
			returnQuestSaveData.selectDeck = telegram.selectDeck;
			returnQuestSaveData.rival_gameuser_id = telegram.rival_id;
			returnQuestSaveData.rival_helper_id = telegram.rivalFriend_id;
			returnQuestSaveData.friend_id = ((telegram.friend == null) ? string.Empty : telegram.friend.gameuserId);
			returnQuestSaveData.frinedPoint = ((telegram.friend == null) ? 0 : telegram.friend.point);
			returnQuestSaveData.StageName = telegram.questName;
			returnQuestSaveData.gamemode = telegram.gamemode;
			returnQuestSaveData.district_id = telegram.district_id;
			returnQuestSaveData.districtIndex = telegram.districtIndex;
			returnQuestSaveData.timer_id = telegram.timer_id;
			returnQuestSaveData.ranking_id = telegram.ranking_id;
		}
		saveInstance.Store(returnQuestSaveData);
		// Progress is saved after the record, so a START_ID_PUBLISH entry is written after the
		// start ID it refers to.
		SaveBreakParam(telegram, Define.eBattleProgress.START_ID_PUBLISH);
	}

	/// <summary>
	/// Overwrites the single progress record with this quest and step. IsPlayBattle is always reset
	/// to false here.
	/// </summary>
	public static void SaveBreakParam(QuestCheckTelegram telegram, Define.eBattleProgress progress)
	{
		SaveGame saveInstance = LocationDefault<BackGroundFrame>.getSaveInstance();
		BreakParamSaveData breakParamSaveData = saveInstance.Read<BreakParamSaveData>();
		if (breakParamSaveData == null)
		{
			breakParamSaveData = new BreakParamSaveData
			{
				version = QuestSaveUtil.current_version,
				IsPlayBattle = false,
				BattleProgress = (int)progress,
				mapId = telegram.mapid,
				partId = telegram.partid,
				questId = telegram.questid,
				gameMode = telegram.gamemode
			};
		}
		else
		{
			// Unlike ReturnQuestSaveData, this record's version is refreshed on every save.
			breakParamSaveData.version = QuestSaveUtil.current_version;
			breakParamSaveData.IsPlayBattle = false;
			breakParamSaveData.BattleProgress = (int)progress;
			breakParamSaveData.mapId = telegram.mapid;
			breakParamSaveData.partId = telegram.partid;
			breakParamSaveData.questId = telegram.questid;
			breakParamSaveData.gameMode = telegram.gamemode;
		}
		// Store runs on both branches, so a progress record exists after every call.
		saveInstance.Store(breakParamSaveData);
	}

	/// <summary>
	/// Zeroes the quest ids and sets progress to raw value 3, keeping gameMode. Nothing is written
	/// when no record exists yet.
	/// </summary>
	public static void ClearSaveBreakParam()
	{
		SaveGame saveInstance = LocationDefault<BackGroundFrame>.getSaveInstance();
		BreakParamSaveData breakParamSaveData = saveInstance.Read<BreakParamSaveData>();
		if (breakParamSaveData != null)
		{
			breakParamSaveData.version = QuestSaveUtil.current_version;
			breakParamSaveData.IsPlayBattle = false;
			// Written as a raw number, not as a Define.eBattleProgress name.
			breakParamSaveData.BattleProgress = 3;
			breakParamSaveData.mapId = 0;
			breakParamSaveData.partId = 0;
			breakParamSaveData.questId = 0;
			saveInstance.Store(breakParamSaveData);
		}
	}

	/// <summary>
	/// Stores the battle setup returned by the server so the battle can be rebuilt after an
	/// interruption, then marks progress as STARTUP. The result data for the telegram's mode must
	/// already be set, because the JSON keys are read without checks. Modes with no branch still
	/// store a record, which is null if none existed.
	/// </summary>
	public static void StartQuestFinalize(QuestCheckTelegram telegram)
	{
		// Both stamina notify-cancel flags are set before any save, for every mode.
		LocalPush.CancelStaminaPushNotify = true;
		LocalPush.CancelStaminaPushNotifyBP = true;
		SaveGame saveInstance = LocationDefault<BackGroundFrame>.getSaveInstance();
		ReturnQuestSaveData returnQuestSaveData = saveInstance.Read<ReturnQuestSaveData>();
		// Each branch fills the record from the result field its start call wrote:
		// QuestStartResultData, PvpQuestStartResultData, PvpBossQuestStartResultData or
		// FrinedBattleStartResultData.
		if (telegram.gamemode == Define.eGameMode.Normal)
		{
			if (returnQuestSaveData == null)
			{
				returnQuestSaveData = new ReturnQuestSaveData
				{
					version = QuestSaveUtil.current_version,
					PlayerSetting = telegram.QuestStartResultData.QuestData["PlayerSetting"].ToJson(),
					EnemySetting = telegram.QuestStartResultData.QuestData["EnemySetting"].ToJson(),
					battleTableSetting = telegram.QuestStartResultData.battleTableSetting.ToJson(),
					StageName = telegram.questName,
					gamemode = telegram.gamemode
				};
			}
			else
			{
				returnQuestSaveData.PlayerSetting = telegram.QuestStartResultData.QuestData["PlayerSetting"].ToJson();
				returnQuestSaveData.EnemySetting = telegram.QuestStartResultData.QuestData["EnemySetting"].ToJson();
				returnQuestSaveData.battleTableSetting = telegram.QuestStartResultData.battleTableSetting.ToJson();
				returnQuestSaveData.StageName = telegram.questName;
				returnQuestSaveData.gamemode = telegram.gamemode;
			}
		}
		else if (telegram.gamemode == Define.eGameMode.Pvp23Ghost || telegram.gamemode == Define.eGameMode.Pvp24Ghost)
		{
			// The ghost and boss branches both save string.Empty as friend_id when there is no
			// friend.
			string friendId = string.Empty;
			if (telegram.friend != null)
			{
				friendId = telegram.friend.gameuserId;
			}
			if (returnQuestSaveData == null)
			{
				returnQuestSaveData = new ReturnQuestSaveData
				{
					version = QuestSaveUtil.current_version,
					PlayerSetting = telegram.PvpQuestStartResultData.QuestData["PlayerSetting"].ToJson(),
					EnemySetting = telegram.PvpQuestStartResultData.QuestData["RivalSetting"].ToJson(),
					battleTableSetting = telegram.PvpQuestStartResultData.battleTableSetting.ToJson(),
					StageName = telegram.questName,
					gamemode = telegram.gamemode,
					selectDeck = telegram.selectDeck,
					friend_id = friendId,
					PvpBattleCount = 0,
					ranking_id = telegram.ranking_id
				};
			}
			else
			{
				returnQuestSaveData.PlayerSetting = telegram.PvpQuestStartResultData.QuestData["PlayerSetting"].ToJson();
				// For ghost modes, EnemySetting takes the RivalSetting key, the same as for
				// FriendBattle. Boss modes read EnemySetting instead.
				returnQuestSaveData.EnemySetting = telegram.PvpQuestStartResultData.QuestData["RivalSetting"].ToJson();
				returnQuestSaveData.battleTableSetting = telegram.PvpQuestStartResultData.battleTableSetting.ToJson();
				returnQuestSaveData.StageName = telegram.questName;
				returnQuestSaveData.gamemode = telegram.gamemode;
				returnQuestSaveData.selectDeck = telegram.selectDeck;
				returnQuestSaveData.friend_id = friendId;
				// An updated record takes PvpBattleCount from QuestManager when one exists, and 0
				// otherwise. A newly created record always starts at 0.
				if (SystemBase<QuestManager>.Instance != null)
				{
					returnQuestSaveData.PvpBattleCount = SystemBase<QuestManager>.Instance.PvpBattleCount;
				}
				else
				{
					returnQuestSaveData.PvpBattleCount = 0;
				}
				returnQuestSaveData.ranking_id = telegram.ranking_id;
			}
			// District fields apply only to mode 23. Mode 24 relies on the ranking_id set above.
			if (telegram.gamemode == Define.eGameMode.Pvp23Ghost)
			{
				returnQuestSaveData.district_id = telegram.district_id;
				returnQuestSaveData.districtIndex = telegram.districtIndex;
				returnQuestSaveData.timer_id = telegram.timer_id;
			}
			// displayInfo is read without a null check, so the ghost result must carry it.
			DisplayInfo displayInfo = telegram.PvpQuestStartResultData.displayInfo;
			returnQuestSaveData.playerNickName = displayInfo.playerNickName;
			returnQuestSaveData.rivalNickName = displayInfo.rivalNickName;
			// Exactly three honor ids are copied per side. The server lists must hold at least
			// three entries, or indexing throws.
			returnQuestSaveData.playerHonorIdList = new int[3];
			returnQuestSaveData.rivalHonorIdList = new int[3];
			for (int i = 0; i < 3; i++)
			{
				returnQuestSaveData.playerHonorIdList[i] = displayInfo.playerHonorIdList[i];
				returnQuestSaveData.rivalHonorIdList[i] = displayInfo.rivalHonorIdList[i];
			}
		}
		else if (telegram.gamemode == Define.eGameMode.Pvp23Boss || telegram.gamemode == Define.eGameMode.Pvp24Boss)
		{
			// Boss modes save no display names or honor ids, unlike the ghost and FriendBattle
			// branches.
			string friendId = string.Empty;
			if (telegram.friend != null)
			{
				friendId = telegram.friend.gameuserId;
			}
			if (returnQuestSaveData == null)
			{
				// Boss records store no battleTableSetting, so the previous value is kept.
				returnQuestSaveData = new ReturnQuestSaveData
				{
					version = QuestSaveUtil.current_version,
					PlayerSetting = telegram.PvpBossQuestStartResultData.QuestData["PlayerSetting"].ToJson(),
					EnemySetting = telegram.PvpBossQuestStartResultData.QuestData["EnemySetting"].ToJson(),
					StageName = telegram.questName,
					gamemode = telegram.gamemode,
					selectDeck = telegram.selectDeck,
					friend_id = friendId,
					PvpBattleCount = 0,
					ranking_id = telegram.ranking_id
				};
			}
			else
			{
				returnQuestSaveData.PlayerSetting = telegram.PvpBossQuestStartResultData.QuestData["PlayerSetting"].ToJson();
				returnQuestSaveData.EnemySetting = telegram.PvpBossQuestStartResultData.QuestData["EnemySetting"].ToJson();
				returnQuestSaveData.StageName = telegram.questName;
				returnQuestSaveData.gamemode = telegram.gamemode;
				returnQuestSaveData.selectDeck = telegram.selectDeck;
				returnQuestSaveData.friend_id = friendId;
				if (SystemBase<QuestManager>.Instance != null)
				{
					returnQuestSaveData.PvpBattleCount = SystemBase<QuestManager>.Instance.PvpBattleCount;
				}
				else
				{
					returnQuestSaveData.PvpBattleCount = 0;
				}
				returnQuestSaveData.ranking_id = telegram.ranking_id;
			}
			// As with ghost mode, only mode 23 stores district and timer fields.
			if (telegram.gamemode == Define.eGameMode.Pvp23Boss)
			{
				returnQuestSaveData.district_id = telegram.district_id;
				returnQuestSaveData.districtIndex = telegram.districtIndex;
				returnQuestSaveData.timer_id = telegram.timer_id;
			}
		}
		else if (telegram.gamemode == Define.eGameMode.FriendBattle)
		{
			// FriendBattle always stores an empty friend_id, and there is no PvpBattleCount or
			// ranking_id in this branch.
			if (returnQuestSaveData == null)
			{
				returnQuestSaveData = new ReturnQuestSaveData
				{
					version = QuestSaveUtil.current_version,
					PlayerSetting = telegram.FrinedBattleStartResultData.QuestData["PlayerSetting"].ToJson(),
					EnemySetting = telegram.FrinedBattleStartResultData.QuestData["RivalSetting"].ToJson(),
					battleTableSetting = telegram.FrinedBattleStartResultData.battleTableSetting.ToJson(),
					StageName = telegram.questName,
					gamemode = telegram.gamemode,
					selectDeck = telegram.selectDeck,
					friend_id = string.Empty
				};
			}
			else
			{
				returnQuestSaveData.PlayerSetting = telegram.FrinedBattleStartResultData.QuestData["PlayerSetting"].ToJson();
				returnQuestSaveData.EnemySetting = telegram.FrinedBattleStartResultData.QuestData["RivalSetting"].ToJson();
				returnQuestSaveData.battleTableSetting = telegram.FrinedBattleStartResultData.battleTableSetting.ToJson();
				returnQuestSaveData.StageName = telegram.questName;
				returnQuestSaveData.gamemode = telegram.gamemode;
				returnQuestSaveData.selectDeck = telegram.selectDeck;
				returnQuestSaveData.friend_id = string.Empty;
			}
			DisplayInfo displayInfo = telegram.FrinedBattleStartResultData.displayInfo;
			returnQuestSaveData.playerNickName = displayInfo.playerNickName;
			returnQuestSaveData.rivalNickName = displayInfo.rivalNickName;
			// The same three-entry honor copy as in the ghost branch, with the same length
			// requirement on the server lists.
			returnQuestSaveData.playerHonorIdList = new int[3];
			returnQuestSaveData.rivalHonorIdList = new int[3];
			for (int j = 0; j < 3; j++)
			{
				returnQuestSaveData.playerHonorIdList[j] = displayInfo.playerHonorIdList[j];
				returnQuestSaveData.rivalHonorIdList[j] = displayInfo.rivalHonorIdList[j];
			}
		}
		saveInstance.Store(returnQuestSaveData);
		// Progress becomes STARTUP after the setup is stored, for every mode, including modes with
		// no branch above.
		SaveBreakParam(telegram, Define.eBattleProgress.STARTUP);
	}

	/// <summary>
	/// Maps a quest-start result code to an error dialog and returns true when this method handled
	/// it. It returns false only for an unlisted code that LoadJsonsNlib_ErrorCode.List contains,
	/// so the caller can fall back to generic handling. The localized text is split on commas: [0]
	/// and [1] are the dialog lines, [2] is the first button and [3] is the second. RetryOrTitle
	/// needs all four parts, and the other types need three, or indexing throws.
	/// </summary>
	public static bool startQuestErrorProc(int data_status, int result_code, QuestCheckTelegram telegram, Action callback, Action reload)
	{
		string text = null;
		// Stays noAction for listed codes that set no type, which gives a single close button.
		errorDialogType errorDialogType = errorDialogType.noAction;
		Transform transform = null;
		// Same lookup order as getLocationObject: DummyLocation first, then LoginCheck. The
		// transform stays null when neither exists.
		if (LocationEntityBase<DummyLocation>.getInstance() != null)
		{
			transform = LocationEntityBase<DummyLocation>.getInstance().transform;
		}
		else if (LocationEntityBase<LoginCheck>.getInstance() != null)
		{
			transform = LocationEntityBase<LoginCheck>.getInstance().transform;
		}
		// Message arguments differ by case: some keys take no argument, some take data_status
		// only, and some take result_code and data_status.
		switch (result_code)
		{
		// An unlisted code that is also absent from the shared error list gets the generic message
		// with retry, so a new server code still shows a dialog.
		default:
			// Returning false here shows no dialog and skips callback, leaving both to the caller.
			if (LoadJsonsNlib_ErrorCode.List.ContainsKey(result_code))
			{
				return false;
			}
			text = Messages.get(transform, "LoadJsons_QuestStart.error_cmn");
			errorDialogType = errorDialogType.RetryOrTitle;
			break;
		case 160003:
			text = Messages.get(transform, "LoadJsons_QuestStart.error_cmn");
			break;
		case 160004:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.quest_need_stamina");
			break;
		case 160008:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.quest_event_schedule_error");
			break;
		case 169994:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.error_cmn_code", data_status);
			break;
		case 169995:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.error_cmn_code", data_status);
			break;
		case 169996:
		// These grouped codes share one message that is formatted with data_status alone.
		case 1699961:
		case 1699962:
		case 1699963:
		case 1699964:
		case 1699965:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.error_cmn_code", data_status);
			break;
		case 169998:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.error_cmn_code", data_status);
			break;
		case 169999:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.error_cmn_code", data_status);
			break;
		case 1699997:
		case 1699998:
		case 1699999:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.error_cmn_code", result_code, data_status);
			break;
		case 1600121:
		case 1600122:
		case 1600123:
		case 1600124:
		case 1600125:
		case 160012:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.quest_criteria_not_match", result_code, data_status);
			break;
		case 310002:
			// This message is looked up against the Lobby_Pvp instance, not the transform above,
			// so that instance must exist when the code arrives.
			text = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.SwitchingOverTimePopup");
			break;
		case 310006:
			text = Messages.get(transform, "LoadJsons_QuestStart.DataStatus.pvp_battle_cost_shortage");
			break;
		case 310003:
		case 310004:
		case 310005:
		case 310007:
		case 310008:
		case 310021:
		case 310022:
		case 310023:
			text = Messages.get(transform, "LoadJsons_QuestStart.DistrictError", result_code, data_status);
			break;
		case 310009:
		case 310010:
		case 310011:
		case 310014:
		case 310015:
		case 310016:
		case 310018:
		case 310019:
		case 310020:
		case 310024:
		case 310025:
			text = Messages.get(transform, "LoadJsons_QuestStart.ResultCode.error_cmn_code", result_code, data_status);
			break;
		case 310017:
			text = Messages.get(transform, "LoadJsons_QuestStart.DataStatus.pvp_survival_boss_not_arrivaled");
			break;
		// When a ranking has ended, retrying cannot succeed, so these codes send the player back
		// to the boot state.
		case 310029:
			// 310029 uses a message with no code arguments, while 310028, 310030 and 310031
			// include result_code and data_status.
			text = Messages.get(transform, "Lobby_Pvp24.quest_ranking_end");
			errorDialogType = errorDialogType.returnTitle;
			break;
		case 310028:
		case 310030:
		case 310031:
			text = Messages.get(transform, "Lobby_Pvp24.quest_ranking_end_code", result_code, data_status);
			errorDialogType = errorDialogType.returnTitle;
			break;
		}
		if (text != null)
		{
			// For example, the text "A,B,OK" gives {"A","B","OK"}: two dialog lines and a button
			// label. A comma inside a line would shift the later parts.
			string[] array = text.Split(',');
			switch (errorDialogType)
			{
			case errorDialogType.returnTitle:
				DialogController.setActive(new string[2]
				{
					array[0],
					array[1]
				}, new Dictionary<DialogController.selector, DialogController.Customize>
				{
					{
						DialogController.selector.submit,
						new DialogController.Customize
						{
							text = array[2],
							action = delegate
							{
								// In returnTitle and noAction, callback runs before the dialog
								// closes. RetryOrTitle never calls it.
								if (callback != null)
								{
									callback();
								}
								// The boot state is requested before the dialog closes and before
								// the progress record is cleared.
								BackGroundFrame.next_state = new LLState_BootFrame();
								DialogController.setActive(false, false);
								ScreenMaskController.setActive(false, "LLState_QuestCheck");
								// GAMEOVER is stored first and then overwritten by
								// ClearSaveBreakParam. This order leaves the record cleared, and
								// the clear is a no-op only when no record existed before.
								SaveBreakParam(telegram, Define.eBattleProgress.GAMEOVER);
								ClearSaveBreakParam();
							}
						}
					}
				});
				break;
			case errorDialogType.noAction:
				DialogController.setActive(new string[2]
				{
					array[0],
					array[1]
				}, new Dictionary<DialogController.selector, DialogController.Customize>
				{
					{
						DialogController.selector.submit,
						new DialogController.Customize
						{
							text = array[2],
							action = delegate
							{
								if (callback != null)
								{
									callback();
								}
								DialogController.setActive(false, false);
								// The profile is reloaded because a failed start may have changed
								// stamina or points on the server.
								OwnerProfileManager.Reload();
								ScreenMaskController.setActive(false, "LLState_QuestCheck");
								SaveBreakParam(telegram, Define.eBattleProgress.GAMEOVER);
								ClearSaveBreakParam();
							}
						}
					}
				});
				break;
			case errorDialogType.RetryOrTitle:
				DialogController.setActive(new string[2]
				{
					array[0],
					array[1]
				}, new Dictionary<DialogController.selector, DialogController.Customize>
				{
					{
						DialogController.selector.yes,
						new DialogController.Customize
						{
							text = array[2],
							action = delegate
							{
								DialogController.setActive(false, false);
								// reload is called without a null check, so RetryOrTitle needs a
								// non-null reload from every caller.
								reload();
							}
						}
					},
					{
						DialogController.selector.no,
						new DialogController.Customize
						{
							text = array[3],
							action = delegate
							{
								// The state switch and queue reset are deferred until the dialog
								// has closed, so no queued request runs against the old state.
								Action value = delegate
								{
									BackGroundFrame.next_state = new LLState_BootFrame();
									Singleton<QueboxCollection>.ClearInstance();
									Debug.Log("QueboxCollection.ClearInstance");
								};
								ScreenMaskController.setActive(false, "LLState_QuestCheck");
								DialogController.setActive(false, value);
								// ClearSaveBreakParam runs right away, while the state switch and
								// queue reset wait for the dialog to close.
								ClearSaveBreakParam();
							}
						}
					}
				});
				break;
			}
		}
		else if (callback != null)
		{
			callback();
		}
		// Every path except a listed code in LoadJsonsNlib_ErrorCode.List reaches this true
		// return.
		return true;
	}
}
