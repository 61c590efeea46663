/*
 * Drives the monster lobby top menu: it wires its buttons to one event component, shows a combine
 * campaign banner with the time left, starts lobby tutorials in a fixed order, and handles the
 * back key. On enable the campaign data is fetched again only if the last fetch finished 30
 * seconds or more ago; otherwise the cached table is reused. Campaign labels are looked up in
 * awakeControll and the lobby state in startControll, and both are null-checked before use.
 */
using System;
using UnityEngine;

public class MonsterTopMenu : UIControllBase {

	private UILabel 	text_news;
	private UILabel 	time_text;

	/// <summary>
	/// Set when a campaign fetch finishes; its default value lies far enough in the past that the
	/// first enable always fetches.
	/// </summary>
	public System.DateTime preLoadJsonTime;
	private LLState_Lobby_Monster 	lobbyclass;
	public void SetView(bool flag)
	{
		NGUITools.SetActive (gameObject, flag);
	}
	private void OnEnable()
	{
		bool isPreLoadAPI = true;
		TimeSpan span = System.DateTime.Now - preLoadJsonTime;
		if( span < System.TimeSpan.FromSeconds(30) )
		{
			isPreLoadAPI = false;
		}

		if( isPreLoadAPI )
		{
			// Any loader left on the lobby object is destroyed before a fresh one is added, so
			// only the new component's onFinish calls back here.
			LoadJsons_GetCombineCampaign getCombineCampaign = ( (Component)LocationEntityBase<Lobby>.getInstance () ).gameObject.GetComponent<LoadJsons_GetCombineCampaign>();
			if( getCombineCampaign != null )
			{
				GameObject.Destroy(getCombineCampaign);
			}
			getCombineCampaign = ( (Component)LocationEntityBase<Lobby>.getInstance () ).gameObject.AddComponent<LoadJsons_GetCombineCampaign>();
			getCombineCampaign.onFinish = OnCombineCampaign;
		}
		else
		{
			UpdateCombineCampaignParam();
		}

		UpdateLimitBreakParam();
	}

	/// <summary>
	/// Refreshes the banner from the newly loaded data, then stamps the time that OnEnable compares
	/// against its 30-second window.
	/// </summary>
	private void OnCombineCampaign()
	{
		UpdateCombineCampaignParam();
		preLoadJsonTime = System.DateTime.Now;
	}
	
	/// <summary>
	/// Only the entry keyed "0" is used. The banner shows when its isCampaign is positive and its
	/// end date still has time left; in every other case both labels are hidden below.
	/// </summary>
	private void UpdateCombineCampaignParam()
	{
		System.Collections.Generic.Dictionary<string, CombineCampaignData> jsonData = ISettingGetter<JsonData_GetCombineCampaign, CombineCampaignData>.GetAll();
		bool isCampaignDay = true;
		if( 0 < jsonData.Count )
		{
			CombineCampaignData campaignData = ISettingGetter<JsonData_GetCombineCampaign, CombineCampaignData>.table( "0" );
			if( campaignData != null )
			{
				if( 0 < campaignData.isCampaign )
				{
					TimeSpan span = campaignData.toDate.remainTime;
					if( TimeSpan.Zero < span )
					{
						isCampaignDay = false;
                        // Returning here skips the hide step below, since isCampaignDay is already
                        // false.
                        if (text_news == null || time_text == null) return;
						NGUITools.SetActive(text_news.gameObject, true);
						NGUITools.SetActive(time_text.gameObject, true);
						text_news.text = campaignData.name;
						string unitText = string.Empty;
						int timeNum = 0;
						// The largest nonzero unit wins: 2 days 5 hours shows 2 with the day unit,
						// and 0 days 5 hours shows 5 with the hour unit.
						if( 0 < span.Days )
						{
							timeNum = span.Days;
							unitText = "日";
						}
						else if( 0 < span.Hours )
						{
							timeNum = span.Hours;
							unitText = "時間";
						}
						else
						{
							// Under an hour the minutes round up on any leftover second: 4 minutes
							// 10 seconds shows 5, and 30 seconds shows 1.
							int minutes = span.Minutes;
							if( 0 < span.Seconds )
							{
								++minutes;
							}
							timeNum = minutes;
							unitText = "分";
						}
						time_text.text = string.Format( "残り{0}{1}", timeNum, unitText );
					}
				}
			}
		}

		if( isCampaignDay )
		{
			if( text_news != null )
			{
				NGUITools.SetActive(text_news.gameObject, false);
			}
			if( time_text != null )
			{
				NGUITools.SetActive(time_text.gameObject, false);
			}
		}
	}
	
	private void UpdateLimitBreakParam()
	{

	}

	/// <summary>
	/// True while any of the four listed states exists; updateControll then consumes the back key
	/// without going home.
	/// </summary>
	private bool IsOtherWindowActive()
	{
		return LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_ShinkaHelp>() != null || 
			LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_KyoukaHelp>() != null ||
				LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherSpecific>() != null ||
					LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>() != null;

	}

	protected override void awakeControll ()
	{

		// Reuses an existing event component so every button is bound to the same one.
		APEvent_Lobby_Monster ev =  base.gameObject.GetComponent<APEvent_Lobby_Monster>();
		if( ev == null )
		{
			ev = base.gameObject.AddComponent<APEvent_Lobby_Monster>();
		}
		
		// Each button is optional; a missing widget simply gets no click binding.
		UIButton button = getWidgetContainer<UIButton>("team");
		if( button != null )
		{
			AddEventTrigger( button.gameObject, ev, "Event_Select_Hensei", "onClick");
		}
		button = getWidgetContainer<UIButton>("sale");
		if( button != null )
		{
			AddEventTrigger( button.gameObject, ev, "Event_Select_Sale", "onClick");
		}
		button = getWidgetContainer<UIButton>("strengthen");
		if( button != null )
		{
			AddEventTrigger( button.gameObject, ev, "Event_Select_Kyouka", "onClick");
		}
		button = getWidgetContainer<UIButton>("limits_breakthrough");
		if( button != null )
		{
			AddEventTrigger( button.gameObject, ev, "Event_Select_Shinka", "onClick");
		}
		button = getWidgetContainer<UIButton>("possession");
		if( button != null )
		{
			AddEventTrigger( button.gameObject, ev, "Event_Select_CardBox", "onClick");
		}
		button = getWidgetContainer<UIButton>("item");
		if( button != null )
		{
			AddEventTrigger( button.gameObject, ev, "Event_Select_Arousal", "onClick");
		}
		button = getWidgetContainer<UIButton>("btn_left");
		if( button != null )
		{
			AddEventTrigger( button.gameObject, ev , "Select_MonsterAwakening", "onClick");
		}
		button = getWidgetContainer<UIButton>("btn_right");
		if( button != null )
		{
			AddEventTrigger( button.gameObject, ev , "Select_MonsterShinka", "onClick");
		}
		var parent = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Monster>();
		text_news = getWidget<UILabel>("Label_campaign");
		time_text = getWidget<UILabel>("Label_time");
	}

	protected override void startControll ()
    {
		// Tells the tutorial window this menu is ready, when that controller exists.
		if (SystemBase<TutorialWindowController>.Instance) SystemBase<TutorialWindowController>.Instance.TutorialReady = true;

        // Cached once; updateControll reads its onBackKey flag every frame.
        lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Monster>();
	}


	
	protected override void updateControll ()
    {
		bool isOtherWindowActive = IsOtherWindowActive();

		// From tutorial step 3 on, and while no lobby tutorial is playing, the first tutorial in
		// this chain whose conditions hold starts; setting mIsPlayTutorial keeps the chain from
		// firing again next frame.
		if(Account.getTutorial.Step >= 3 && !SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
		{
			// Home一度押したら潰しておく 子チュートリアル
			if( !Account.isReaded(Define.eTutorialID.hensei) &&
				SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 92)
			{
				SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 92;
				SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
				Account.setState(Define.eTutorialID.hensei, Define.eTutorialState.INIT);
				SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial = true;
			}
			// 強化してみよう
			else if( !Account.isReaded(Define.eTutorialID.strengthing) && 
			    	 ! Account.isFreeCombineEnd() &&
					 SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 14 &&
				  	LobbyTutorialSystem.isCheckStrengthingTutorial())
				{
					SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 14;
					SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
					Account.setState(Define.eTutorialID.strengthing, Define.eTutorialState.INIT);
					SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial = true;

					// 経験値トレースが直接追加された場合は、Home -> カードで確認
					ILoadJsonUserNlib<JsonData_TrnItem, TrnItem>	container = ILoadJsonUserNlib<JsonData_TrnItem, TrnItem>.GetInstance();
					TrnItem	item = new TrnItem(){
						category = 1,
						item_id	= "320003",
						num		= 2,
					};
					container.Add ( container.data_count.ToString(), item);
				}
				// 進化してみよう
				else if( !Account.isReaded(Define.eTutorialID.evolution) &&
				         !Account.isFreeLimitbreakEnd() &&
						 SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 10 &&
						 LobbyTutorialSystem.isCheckEvolutionTutorial() )
				{
					SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 10;
					SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
					Account.setState(Define.eTutorialID.evolution, Define.eTutorialState.INIT);
					SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial = true;
				}
		}

		if( lobbyclass != null && lobbyclass.onBackKey ){
			
			Debug.Log( "戻ります" );
			
			// The flag is cleared first so one press is handled once, even when another window
			// blocks the return.
			lobbyclass.onBackKey = false;
			if(!isOtherWindowActive)
			{
				SendMessage("Event_Select_BackToHome");
			}
		}
	}
	
	protected override void destroyControll ()
	{

	}

}
