/*
 * Handles input on the lobby's gacha screen. Each dialog is built from a comma-separated message
 * string: the first two fields are the dialog text pair and the later fields label the buttons. A
 * confirmed draw runs Lottery, which creates a named object holding the draw settings and adds a
 * JSON loader. The loader's finish callback, GachaResult, checks the response and writes the
 * returned campaign counts back into both that object and the cached gacha settings. It then opens
 * the result state. The other handlers open the stone shop purchase state, the detail window and
 * the specific window, and the last two are skipped while a competing window is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0108
#pragma warning disable 0219
#pragma warning disable 0414

/// <summary>
/// ロビー用ステート入力基底クラス ガシャ.
/// APEvent_Lobby_Gasha
/// </summary>
class APEvent_Lobby_Gasha : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// Set by the warning and API-error handlers, and cleared just before each new loader is added
	/// in Lottery.
	/// </summary>
	bool isApiError = false;
	GachaMainResult GachaResultValue;
	/// <summary>
	/// Component on the production object created by Lottery; GachaResult looks the component up
	/// again by object name instead of reading this field.
	/// </summary>
	GachaProductionInfo info;
	
	/// <summary>
	/// Name of the scene object that carries GachaProductionInfo. Lottery destroys any existing
	/// object with this name before it creates a new one, and GachaResult finds the object by this
	/// name.
	/// </summary>
	public static readonly string ProductionName = "_productioninfo";
	
	override public void OnDestroy()
	{
		base.OnDestroy();
	}

	void Event_Select_StoneShop()
	{
		var msgStr = Messages.get(this.transform, "APEvent_Lobby_Gasha.Event_Select_StoneShop");
		// The string needs at least four comma-separated fields, because indexes 2 and 3 label the
		// yes and no buttons.
		var msg = msgStr.Split(',');
		var message = new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{DialogController.selector.yes,
				new DialogController.Customize
				{
					text = msg[2],
					action = () =>
					{
						// Runs when the purchase state ends. It plays the cancel sound, steps the
						// purchase state through product selection and then history, removes it
						// from the location, and shows stone text B again.
						var end_action = new Action(() =>
						{
							SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

							var state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;
							state.changeState(typeof(LLState_PurchaseSelectProduct));
							state.changeState(typeof(LLState_PurchaseHistory));
							LocationEntityBase<BackGroundFrame>.RemoveLocation(state);

							APEvent_Lobby.StoneTextB_SetActive(true);
						});

						// The purchase state is assigned as the additive state and stone text B is
						// hidden; end_action restores the text later.
						BackGroundFrame.additive_state = new LLState_Purchase(end_action);
						DialogController.setActive(false);
						APEvent_Lobby.StoneTextB_SetActive(false);
					}
				}
			},
			{DialogController.selector.no,
				new DialogController.Customize
				{
					text = msg[3],
					action = () => {
						DialogController.setActive(false);
					}
				}
			}
		};
		
		DialogController.setActive(new string[]{msg[0], msg[1]}, message);
	}
	
	void Event_Select_Friend_Point()
	{
		var profile = ParameterUserProfile.OwnerProfile;

		// The owner's current friend point total is formatted into the message, and a single
		// submit button labelled by the third field closes the dialog.
		var msgStr = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Friend_Point"
			, profile.friendPoint);
		var msg = msgStr.Split(',');
		var message = new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{DialogController.selector.submit,
				new DialogController.Customize
				{
					text = msg[2],
					action = () => {
						DialogController.setActive(false);
					}
				}
			}
		};
		DialogController.setActive(new string[]{msg[0], msg[1]}, message);
	}
	
	void Event_Select_Inventory_Limit()
	{
		var msgStr = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Inventory_Limit");
		var msg = msgStr.Split(',');
		var message = new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{DialogController.selector.submit,
				new DialogController.Customize
				{
					text = msg[2],
					action = () => {
						DialogController.setActive(false);
					}
				}
			}
		};
		DialogController.setActive(new string[]{msg[0], msg[1]}, message);
	}
	
	void Event_Select_Lottery(Gachasetting gachasetting)
	{
		// A gacha id of 0 returns at once, with no dialog.
		if (gachasetting.gachaId == 0)
			return;

		var profile = ParameterUserProfile.OwnerProfile;
		string[] msg = null;
		switch (gachasetting.costType)
		{
			case GachaType.FriendPoint: // 友情ポイントでガシャを回す
				// A discharge number of 0 or 1 counts as a single draw.
				bool isOnce = (gachasetting.dischargeNumber <= 1);
				if (!isOnce)
				{
					int discount = 0;
					int count  = 0;
					if (gachasetting.dischargeNumber > 0)
					{
						// The per-draw cost is Price divided by the draw count, and the affordable
						// count is capped at the draw count. For example, Price 1000 with 10 draws
						// gives a per-draw cost of 100; holding 350 friend points gives a count of
						// 3, so 300 points are shown as spent. If integer division makes the
						// per-draw cost 0, the count stays 0.
						discount = gachasetting.Price / gachasetting.dischargeNumber;
						if (discount > 0) {
							count = Math.Min(profile.friendPoint/discount, gachasetting.dischargeNumber);
						}
					}
					msg = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Lottery_Point_More"
						, gachasetting.cost/*必要友情ポイント*/
						, count*discount/*消費友情ポイント*/
						, profile.friendPoint/*所持友情ポイント*/
						, count /*回数*/ ).Split(',');
				}
				else
				{
					msg = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Lottery_Point_Once"
						, gachasetting.cost/*必要友情ポイント*/
						, gachasetting.cost/*消費友情ポイント*/
						, profile.friendPoint/*所持友情ポイント*/).Split(',');
				}
				break;
			case GachaType.Stone: // ジェムでガシャを回す
				// Stone draws show the gacha name, cost and the total paid points held. No
				// affordability count is worked out.
				isOnce = (gachasetting.dischargeNumber <= 1);
				if (!isOnce)
				{
					msg = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Lottery_Stone_More"
						, gachasetting.name/*ガシャ名*/
						, gachasetting.cost/*必要ジェム数*/
						, profile.totalPaidPoint/*所持ジェム数*/
						, gachasetting.dischargeNumber /*回数*/).Split(',');
				}
				else
				{
					msg = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Lottery_Stone_Once"
						, gachasetting.name/*ガシャ名*/
						, gachasetting.cost/*必要ジェム数*/
						, profile.totalPaidPoint/*所持ジェム数*/).Split(',');
				}
				break;
		}
		// msg stays null for any cost type other than friend points and stones, and then no dialog
		// is shown.
		if (msg != null)
		{
			var message = new Dictionary<DialogController.selector, DialogController.Customize>()
			{
				{DialogController.selector.yes,
					new DialogController.Customize
					{
						text = msg[2],
						action = () => { Lottery(gachasetting); }
					}
				},
				{DialogController.selector.no,
					new DialogController.Customize
					{
						text = msg[3],
						action = () => {

							// Declining clears the top menu's lotteryButtonOn flag when the menu
							// exists, then closes the dialog.
							var top = GachaTopMenu.getInstance();
							if( top != null )
							{
								top.lotteryButtonOn = false;
							}

							DialogController.setActive(false);
						}
					}
				}
			};
			DialogController.setActive(new string[]{msg[0], msg[1]}, message);
		}
	}
	
	
	void Lottery(Gachasetting gachasetting)
	{
		// Replacing the old object keeps a single named object per request for GachaResult to
		// find.
		var oldGameObject = GameObject.Find(ProductionName);
		if (oldGameObject != null)
		{
			UnityEngine.Object.Destroy(oldGameObject);
		}
		var newGameObject = new GameObject();
		newGameObject.name = ProductionName;
		newGameObject.AddComponent<GachaProductionInfo>();
		info = newGameObject.GetComponent<GachaProductionInfo>();
		// GachaResult later matches cached settings on the group, gacha id and campaign limit
		// stored here.
		info.m_GachaID = gachasetting.GachaId;
		info.m_PriceType = gachasetting.PriceType;
		info.m_GroupID = gachasetting.groupId;
		info.m_Cost = gachasetting.cost;
		info.m_DischargeNumber = gachasetting.dischargeNumber;
		info.m_CampaignLimitCount = gachasetting.campaignLimitCount;
		info.m_CampaignRestCount = gachasetting.campaignRestCount;


		// A loader left from an earlier request is destroyed before a fresh one is added. The
		// request fields are set before the callbacks are wired.
		var json = this.gameObject.GetComponent<LoadJsons_GachaMain>();
		if (json != null)
		{
			UnityEngine.Object.Destroy(json);
		}
		isApiError = false;

		json = this.gameObject.AddComponent<LoadJsons_GachaMain>();
		json.gacha_id = gachasetting.gachaId;
		json.discharge_number = gachasetting.dischargeNumber;
		// Warnings go to Event_Warning and a finished request goes to GachaResult, which drives
		// the rest of the flow.
		json.onWarning = Event_Warning;
		json.onFinish = GachaResult;
	}
	
	
	void Event_Warning(int status)
	{
		LoadJsons_GachaMain.WarningMessage(status, null);
		this.isApiError = true;
	}
	
	void GachaResult(GachaMainResult val)
	{
		// Reads the status and result code from the shared JSON loader's response container. Any
		// non-zero value ends handling here, and no result is shown.
		int data_status = ILoadJsonUserNlib<JsonData_GachaMain, JsonData_GachaMain>.GetInstance().response_container.data_status;
		int result_code = ILoadJsonUserNlib<JsonData_GachaMain, JsonData_GachaMain>.GetInstance().response_container.result_code;
		
		if (data_status != 0 || result_code != 0)
		{
			return;
		}
		
		GachaResultValue = val;
		// A result without a gachaResult payload also stops here, but only after being stored in
		// GachaResultValue.
		if( GachaResultValue.gachaResult == null)
		{
			return;
		}

		var prod = GameObject.Find(ProductionName);

		//キャンペーン情報を再設定
		GachaProductionInfo prodinfo = prod.GetComponent<GachaProductionInfo>();
		// The campaign counts returned by the server replace the ones that Lottery copied from the
		// setting.
		prodinfo.m_CampaignLimitCount = val.campaignLimitCount;
		prodinfo.m_CampaignRestCount = val.campaignRestCount;

		// When a campaign limit exists, the cached setting with the same group, id and limit
		// receives the new rest count so later dialogs show it. If no setting matches, the cache
		// is left unchanged.
		if( 0 < prodinfo.m_CampaignLimitCount )
		{
			var setting = ISettingGetter<JsonData_Gachasetting, Gachasetting>.GetAll();

			var gachas = setting.Values.ToList();
			var gacha = gachas.Find(obj =>
			{
				return
 					obj.groupId           == prodinfo.m_GroupID &&
					obj.GachaId           == prodinfo.m_GachaID &&
					obj.campaignLimitCount == prodinfo.m_CampaignLimitCount;
			});
			if (gacha != null)
			{
				gacha.campaignRestCount = prodinfo.m_CampaignRestCount;
			}
		}
		
		// The dialog is closed, the result state is masked and the top menu's web view is hidden
		// before the result state opens.
		DialogController.setActive(false);
		OneTimeMaskManager.InMask(typeof(LLState_Lobby_GachaResult));

		if (GachaTopMenu.getInstance() != null) GachaTopMenu.getInstance().SetWebviewVisible(false);
		
		MonsterManager.Reload();//ガシャ表示の前にエレメントテクスチャを読み込んでおくためにここで実行

		Event_GachaResult();
	}
	
		
	void Event_GachaResult()
	{
		// The stored result is passed to a new result state assigned as the additive state, and
		// then the lobby switches to that state.
		BackGroundFrame.additive_state = new LLState_Lobby_GachaResult(this.GachaResultValue, false);
		changeState(typeof(LLState_Lobby_GachaResult));
	}
	
	void Event_ApiError()
	{
		// Marks the request as failed and shows a dialog with a single yes button that only closes
		// it.
		this.isApiError = true;

		var msgStr = Messages.get(this.transform, "APEvent_Lobby_Gasha.Event_ApiError");
		var msg = msgStr.Split(',');
		var message = new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{DialogController.selector.yes,
				new DialogController.Customize
				{
					text = msg[2],
					action = () => {
						DialogController.setActive(false);
					}
				}
			}
		};
		
		DialogController.setActive(new string[]{msg[0], msg[1]}, message);
	}

	/// <summary>
	/// A static page number shared by all instances and written through SetPageNo.
	/// </summary>
	public static int m_page;

	public static void SetPageNo(int _page)
	{
		m_page = _page;
	}

	private bool IsOtherWindowActive()
	{
		// 排他。アイテム決定ウィンドウだけは、×ボタンで戻れるのでここでは見ない
		bool ret = false;

		// The three checks are ORed, so an open detail, specific or purchase additive state makes
		// the result true.
		ret |= LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_GachaDetail>();
		ret |= LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_OtherSpecific>();
		ret |= LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Purchase>();

		return ret;
	}

	void Event_Select_Specific()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// 排他。アイテム決定ウィンドウだけは、×ボタンで戻れるのでここでは見ない
		if (IsOtherWindowActive())
			return;

		// The accept sound plays even when the window is blocked.
		BackGroundFrame.additive_state = new LLState_Lobby_OtherSpecific();
	}

	void Event_Select_GachaDetail(string url)
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// 排他。アイテム決定ウィンドウだけは、×ボタンで戻れるのでここでは見ない
		if (IsOtherWindowActive())
			return;

		// The URL is passed to the detail state, which is assigned as the additive state.
		BackGroundFrame.additive_state = new LLState_Lobby_GachaDetail(url);
	}

	void Event_DeleteReview()
	{
		// Hides the object when the flag in the common master definitions is true, and leaves it
		// visible otherwise.
		if (!MstDefinesGetter.GetCommon().review_bool)
			return;
		
		gameObject.SetActive(false);
	}
}
