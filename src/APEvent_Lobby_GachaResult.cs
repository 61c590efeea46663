/*
 * Gacha result screen: after a pull, the player can go back to the gacha lobby or pull once more.
 * Pulling again reads the cost and campaign counters from the _productioninfo object and asks for
 * confirmation in a dialog. It then checks the player's friend points or paid stones, puts up a
 * mask and rebuilds a LoadJsons_GachaMain component whose callbacks handle warnings, errors or the
 * result. A good result refreshes the campaign counters on that object and in the matching gacha
 * setting, reloads monsters, hands the result to the result state and raises startLottery. A
 * shortfall leads to a friend-point notice or to the stone shop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ガシャ結果画面
/// </summary>
internal class APEvent_Lobby_GachaResult : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// This is the name of the scene object that holds GachaProductionInfo. The retry, the price
	/// check and the result handler find it by this name, while the exit paths destroy it by
	/// APEvent_Lobby_Gasha.ProductionName.
	/// </summary>
	public static readonly string ProductionName = "_productioninfo";
	
	// ガシャ再抽選フラグ
	private	bool	isApiError = false;
	/// <summary>
	/// Lottery sets this to true when a retry begins, and this class only ever sets it to true.
	/// </summary>
	public	bool	reLottery = false;
	/// <summary>
	/// Raised once a retry result has been stored on the result state; this class never lowers it.
	/// </summary>
	public	bool	startLottery = false;

	protected override System.Type backState()
	{
	    return typeof(LLState_Lobby_Gasha);
	}

	private GachaMainResult GachaResultValue;

	/// <summary>
	/// Shared exit path, used by warnings, API errors and every dialog's decline or close button.
	/// It shows the profile, footer and background again, clears all masks, returns to the gacha
	/// lobby and destroys the production-info object.
	/// </summary>
	public void Event_Result_Back()
	{
		// タップ操作抑止解除
		ParameterUserProfile.SetVisibilty(true);
		LobbyFooterButtonController.SetVisibilty(true);
		LobbyFooterPartsController.SetVisibilty(true);
		OneTimeMaskManager.RemoveAllMask();

		BackGroundManager.Instance.setActive(true);

		// ロビーに戻る
		changeState(backState());

		// ガシャメインで生成した演出情報もいらないので、削除
		Object.Destroy(GameObject.Find(APEvent_Lobby_Gasha.ProductionName));
	}

	/// <summary>
	/// Set as the loader's onWarning. The status goes to WarningMessage, with Event_Result_Back as
	/// its callback.
	/// </summary>
	private void Event_Warning(int status)
	{
		LoadJsons_GachaMain.WarningMessage(status, () => Event_Result_Back());
	}

	private void Event_ApiError()
	{
		// Message resources are split on commas: the first two entries fill the dialog text and
		// the third labels the button, so a comma inside any piece would shift the later fields.
		string[] messages = Messages.get(transform, "APEvent_Lobby_GachaResult.Event_ApiError").Split(',');

		DialogController.setActive(new string[] { messages[0], messages[1] },
			new Dictionary<DialogController.selector, DialogController.Customize>() {
			{	DialogController.selector.yes,
				new DialogController.Customize()
				{ 
					text = messages[2], action = ()=> { DialogController.setActive(false); Event_Result_Back(); }
				}
			}
		});
	}


	/// <summary>
	/// １回引く
	/// </summary>
	public void Event_Select_OneMore()
	{
		var profile = ParameterUserProfile.OwnerProfile;
		var productionInfo = GameObject.Find(ProductionName);
		var productionInfoData = productionInfo.GetComponent<GachaProductionInfo>();

		string[] message = null;

		// A limited campaign with no pulls left blocks the retry. For example, limit 10 with rest
		// 0 shows the limit-over notice, while limit 0 skips this check whatever the rest count
		// is.
		if ((0 < productionInfoData.m_CampaignLimitCount) && (productionInfoData.m_CampaignRestCount <= 0))
		{
			// 回数限定賞品が無くなった際に発生
			message = Messages.get(transform, "APEvent_Lobby_GachaResult.GachaLimitOver").Split(',');
			DialogController.setActive(new string[] { message[0], message[1] },
				new Dictionary<DialogController.selector, DialogController.Customize>() {
				{	DialogController.selector.submit,
					new DialogController.Customize()
					{ 
						text = message[2], action = ()=> { DialogController.setActive(false); Event_Result_Back(); }
					}
				}
			});
		}
		else
		{
			// The confirm text is chosen by currency: friend points, or paid stones with the
			// remaining campaign count added when a limit applies. m_Cost is passed twice among
			// the message arguments.
			switch (productionInfoData.m_PriceType)
			{
				case "Point":
					message = Messages.get(transform, "APEvent_Lobby_GachaResult.Event_Select_Lottery_Point_Once",
											productionInfoData.m_Cost, productionInfoData.m_Cost, profile.friendPoint).Split(',');
					break;
				case "Stone":
					if(0 < productionInfoData.m_CampaignLimitCount) {
						message = Messages.get(transform, "APEvent_Lobby_GachaResult.Event_Select_Lottery_Stone_Once_Limit",
												productionInfoData.m_Cost, productionInfoData.m_Cost, profile.totalPaidPoint,
												productionInfoData.m_CampaignRestCount).Split(',');
					} else {
						message = Messages.get(transform, "APEvent_Lobby_GachaResult.Event_Select_Lottery_Stone_Once",
												productionInfoData.m_Cost, productionInfoData.m_Cost, profile.totalPaidPoint).Split(',');
					}
					break;
			}

			// This dialog needs four fields: two text entries, the yes label and the no label.
			DialogController.setActive(new string[] { message[0], message[1] },
				new Dictionary<DialogController.selector, DialogController.Customize>() {
				{	DialogController.selector.yes,
							new DialogController.Customize()
							{ 
								text = message[2], action = ()=> { DialogController.setActive(false, delegate { isEnough(productionInfoData); }); }
							}
				},
				{	DialogController.selector.no,
							new DialogController.Customize()
							{ 
								text = message[3], action = ()=> { DialogController.setActive(false); Event_Result_Back(); }
							}
				}
			});
		}
    }

	/// <summary>
	/// Compares the cost with the matching balance, and a shortfall opens the friend-point notice
	/// or the stone-shop offer, then stops. For example, a cost of 50 stones with 30 owned goes to
	/// the shop, while 50 owned proceeds because the cost is not greater. Any other price type
	/// skips both checks.
	/// </summary>
	private void isEnough(GachaProductionInfo info) {
		var profile = ParameterUserProfile.OwnerProfile;
		switch (info.m_PriceType) {
			case "Point":
				if (info.m_Cost > profile.friendPoint) {
					Event_Select_Friend_Point();
					return;
				}
				break;
			case "Stone":
				if (info.m_Cost > profile.totalPaidPoint) {
					Event_Select_StoneShop();
					return;
				}
				break;
		}
		// 抽選APIが終わるまでマスク
		OneTimeMaskManager.InMask((object) typeof(LLState_Lobby_GachaResult), 0.0f, (EventDelegate)null);
		Lottery();
	}
	
	private void Lottery()
	{
		// 再抽選
		reLottery = true;
		
		var productionInfo = GameObject.Find(ProductionName);
		// m_GachaID is stored as a string and parsed with int.Parse below, so non-numeric text
		// throws FormatException.
		var productionInfoData = productionInfo.GetComponent<GachaProductionInfo>();
		
		var gachaMainLoader = this.gameObject.GetComponent<LoadJsons_GachaMain>();
		if (gachaMainLoader != null) {
			// Object.Destroy takes effect at the end of the frame, so the old loader briefly sits
			// beside the new one; only the new one gets callbacks.
			Object.Destroy(gachaMainLoader);
		}
		
		// ガシャ結果を受け取れるように、いったん作りなおし
		isApiError = false;
		gachaMainLoader = this.gameObject.AddComponent<LoadJsons_GachaMain>();

		// ガシャ情報取得
		gachaMainLoader.gacha_id = int.Parse(productionInfoData.m_GachaID);

		// 放出可能数取得
		gachaMainLoader.discharge_number = productionInfoData.m_DischargeNumber;

		// 警告表示する処理
		gachaMainLoader.onWarning = Event_Warning;
		
		// 終了時の処理
		gachaMainLoader.onFinish = this.GachaResult;
		
		// Nothing more is called here; the new component is left on this object with its fields
		// and callbacks set.
		gachaMainLoader.onError = Event_ApiError;
	}
	
	/// <summary>
	/// This is the onFinish callback. A nonzero data_status or result_code in the shared GachaMain
	/// response, or a null gachaResult, makes it return without changing anything.
	/// </summary>
	private void GachaResult(GachaMainResult val)
	{
		var ds   = ILoadJsonUserNlib<JsonData_GachaMain, JsonData_GachaMain>.GetInstance().response_container.data_status;
		var code = ILoadJsonUserNlib<JsonData_GachaMain, JsonData_GachaMain>.GetInstance().response_container.result_code;
		if (ds != 0 || code != 0) return;

		GachaResultValue = val;

		if (GachaResultValue.gachaResult == null) {
            return;
		}
		
		// 放出可能数更新
		var productionInfo = GameObject.Find(ProductionName);
		var productionInfoData = productionInfo.GetComponent<GachaProductionInfo>();

		// The server's counters overwrite the stored ones, so the next retry's limit check uses
		// current numbers.
		productionInfoData.m_CampaignLimitCount = val.campaignLimitCount;
		productionInfoData.m_CampaignRestCount = val.campaignRestCount;
		
		// 回数限定の残り回数を設定に反映
		if (0 < productionInfoData.m_CampaignLimitCount) {
			var gachasettings = ISettingGetter<JsonData_Gachasetting,Gachasetting>.GetAll();
			var gachasettinglist = gachasettings.Values.ToList();
			// A setting matches on group ID, gacha ID and campaign limit count; if none matches,
			// no setting is updated.
			var gachasetting = gachasettinglist.Find(obj => (obj.groupId == productionInfoData.m_GroupID) &&
															(obj.GachaId == productionInfoData.m_GachaID) &&
															(obj.campaignLimitCount == productionInfoData.m_CampaignLimitCount));
			if (null != gachasetting) {
				// Writes the remaining count into the setting object returned by GetAll.
				gachasetting.campaignRestCount = productionInfoData.m_CampaignRestCount;
			}
		}
		
		MonsterManager.Reload();
		Event_GachaResult();
	}
	
	private void Event_GachaResult()
	{
		DialogController.setActive(false);
		
		var lobbyclass = BackGroundFrame.getInstance().getAdditionStateInstance<LLState_Lobby_GachaResult>();
		lobbyclass.Setting = GachaResultValue;
		
		startLottery = true;
	}
	
	/// <summary>
	/// スキルダイアログ（OK）
	/// </summary>
	public void Event_SkillDialog_OK()
	{
		CardDetailSkillDialog.CardDetailSkillActionClose();
	}
	
	private void Event_Select_Inventory_Limit()
	{
		string[] message = Messages.get(transform, "APEvent_Lobby_GachaResult.Event_Select_Inventory_Limit").Split(',');
		
		DialogController.setActive(new string[] { message[0], message[1] },
			new Dictionary<DialogController.selector, DialogController.Customize>() {
			{	DialogController.selector.submit,
				new DialogController.Customize()
				{ 
					text = message[2], action = ()=> { DialogController.setActive(false); Event_Result_Back(); }
				}
			}
		});
	}
	
	/// <summary>
	/// Offered when stones fall short. Yes restores the lobby visuals, destroys the production-info
	/// object and installs a new LLState_Purchase built with a roadmap action. That action steps
	/// into the shop and then stone purchase, moves the lobby to the gacha screen and removes the
	/// purchase location.
	/// </summary>
	private void Event_Select_StoneShop()
	{
		var message = Messages.get(transform, "APEvent_Lobby_GachaResult.Event_Select_StoneShop").Split(',');
		
		DialogController.setActive(new string[] { message[0], message[1] },
			new Dictionary<DialogController.selector, DialogController.Customize>() {
			{	DialogController.selector.yes,
				new DialogController.Customize()
				{ 
					text = message[2], action = ()=> { 
                        ParameterUserProfile.SetVisibilty (true);
                        LobbyFooterButtonController.SetVisibilty(true);
                        LobbyFooterPartsController.SetVisibilty(true);
                        BackGroundManager.Instance.setActive(true);
						Object.Destroy(GameObject.Find(APEvent_Lobby_Gasha.ProductionName));

						// This action is given to the LLState_Purchase constructor, and that state
						// decides when to run it.
						System.Action createRoadmap = ()=> {
							SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

							// The as cast yields null if the addition instance is not an
							// LLState_Purchase.
							var additionState = BackGroundFrame.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;

							additionState.changeState(typeof(LLState_Purchase_Shop));	//ショップ
							additionState.changeState(typeof(LLState_Purchase_Stone));	//石購入

							APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Gasha));

							BackGroundFrame.RemoveLocation(additionState);
						};
						// The purchase state is placed in BackGroundFrame.additive_state before
						// the dialog closes.
						BackGroundFrame.additive_state = new LLState_Purchase(createRoadmap);

						DialogController.setActive(false);
					}
				}
			},
			{	DialogController.selector.no,
				new DialogController.Customize()
				{ 
					text = message[3], action = ()=> { DialogController.setActive(false); Event_Result_Back(); }
				}
			}
		});
		
	}
	
	/// <summary>
	/// Shown when friend points fall short: the current balance goes into the message, and the
	/// single button leaves the screen.
	/// </summary>
	private void Event_Select_Friend_Point()
	{
		var profile = ParameterUserProfile.OwnerProfile;
		
		var message = Messages.get(transform, "APEvent_Lobby_GachaResult.Event_Select_Friend_Point", profile.friendPoint).Split(',');
		DialogController.setActive(new string[] { message[0], message[1] },
			new Dictionary<DialogController.selector, DialogController.Customize>() {
			{	DialogController.selector.submit,
				new DialogController.Customize()
				{ 
					text = message[2], action = ()=> { DialogController.setActive(false); Event_Result_Back(); }
				}
			}
		});
	}
}
