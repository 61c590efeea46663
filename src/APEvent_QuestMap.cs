/*
 * Quest-map entry button in the dungeon menu. Start builds the entry's UI through LPDNGUI from its
 * own quest data, or from the parent's component of the same type when it has none. An enabled
 * entry gets a zero-padded index, a character icon and a boost badge, and a disabled one hides its
 * parent. A click only works on the dungeon screen, where it sends the sub-menu load message to
 * the parent, and the other setters toggle marker children of the parent.
 */
using UnityEngine;
using System.Linq;

internal class APEvent_QuestMap : IAPEvent_Lobby_Dungeon
{
	public void OnClick()
	{
		// A click that arrives while another lobby child state is current does nothing, not even
		// the sound.
		if (LLState_Base<Lobby>.currentChildState != typeof(LLState_Lobby_Dungeon)) return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// The parent handles the sub-menu load by method name and receives this component as the
		// argument.
		transform.parent.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_MenuSub, this);

		APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.ChangePart].SetActive(false);

		APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.MapMask].SetActive(true);
	}

	/// <summary>
	/// Using private new hides the base Start, and Unity calls the Start found on the component's
	/// actual type.
	/// </summary>
	private new void Start()
	{
		// The lambda reads its source again on every call: own data first, then the parent's, and
		// when neither exists the entry is disabled.
		System.Func<bool> isEnabled = () =>
		{
			if (currentdata != null) return (currentdata as QuestList).isEnabled;
			var parentEvent = transform.parent.GetComponent(GetType()) as IAPEvent_Lobby_Dungeon;
			return parentEvent != null ? (parentEvent.currentdata as QuestList).isEnabled : false;
		};

		var ownerEvent = transform.parent.GetComponent(GetType()) as IAPEvent_Lobby_Dungeon;
		// Uses the same fallback as isEnabled, resolved once; it is null when neither source has
		// data, which leaves the label null.
		var entryData = (currentdata != null ? currentdata : (ownerEvent != null ? ownerEvent.currentdata : null)) as QuestList;

		new LPDNGUI()
			.Ready(transform.parent,
				new UriElement
				{
					APEvent = GetType().ToString(),
					UILabel = entryData != null ? entryData.name : null,
					UIButton_isEnabled = isEnabled().ToString()
				})
			.Execute(gameObject);

		var Instance = transform.parent;
		// entryData is non-null here, because isEnabled returned true from one of the same two
		// sources.
		if (isEnabled())
		{
			var questlist = entryData;
			// The index is zero-padded to three characters after a red # mark, so index "7" shows
			// as #007 and "123" stays #123.
			Instance.GetComponentInChildren<UILabel>().text = string.Format("[ff0000]#[-]{0}", questlist.index.PadLeft(3, '0'));

			// Both IDs come from inventoryId: the must ID picks the icon atlas, and the card ID is
			// the sprite name.
			string chrmustid = UtilityGame.GetChrMustIDFromParts(questlist.inventoryId);
			string chrcardid = UtilityGame.GetChrCardIDFromParts(questlist.inventoryId);

			var transForChr = Instance.transform.Find("spot/chara");

			var charaSprite = transForChr.gameObject.GetComponent<UISprite>();
			string atlasname = UtilityGame.GetChrIconAtlas(int.Parse(chrmustid));
			charaSprite.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>(LoaderSetting.menuicon_asset, atlasname);
			charaSprite.spriteName = chrcardid;

			// Only buttons whose tween target is the chara object get all four states set to the
			// card ID, so the icon keeps the same sprite on hover, press and disable.
			var buttonlist = Instance.transform.Find("spot").GetComponents<UIButton>();
			foreach (var n in buttonlist)
			{
				if (n.tweenTarget.name == transForChr.name)
				{
					n.normalSprite = chrcardid;
					n.disabledSprite = chrcardid;
					n.hoverSprite = chrcardid;
					n.pressedSprite = chrcardid;
				}
			}

			SetupEventIcon(Instance.gameObject, questlist.getBootType);
		}
		else
		{
			// A disabled entry hides the whole parent slot, not just this button.
			Instance.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows at most one of the four boost badges: none hides all four, each other listed value
	/// shows its own badge, and an unlisted value changes nothing. All four children must exist,
	/// because the Find results are used without null checks.
	/// </summary>
	public static void SetupEventIcon(GameObject parent, QuestList.boostTypeEnum type)
	{
		var event_drop = parent.transform.Find("event_drop");
		var event_ap   = parent.transform.Find("event_AP");
		var event_exp  = parent.transform.Find("event_EXP");
		var event_coin = parent.transform.Find("event_coin");

		switch (type)
		{
			case QuestList.boostTypeEnum.none:
				event_drop.gameObject.SetActive(false);
				event_ap.gameObject.SetActive(false);
				event_exp.gameObject.SetActive(false);
				event_coin.gameObject.SetActive(false);
				break;
			case QuestList.boostTypeEnum.ap:
				event_drop.gameObject.SetActive(false);
				event_ap.gameObject.SetActive(true);
				event_exp.gameObject.SetActive(false);
				event_coin.gameObject.SetActive(false);
				break;
			case QuestList.boostTypeEnum.drop:
				event_drop.gameObject.SetActive(true);
				event_ap.gameObject.SetActive(false);
				event_exp.gameObject.SetActive(false);
				event_coin.gameObject.SetActive(false);
				break;
			case QuestList.boostTypeEnum.exp:
				event_drop.gameObject.SetActive(false);
				event_ap.gameObject.SetActive(false);
				event_exp.gameObject.SetActive(true);
				event_coin.gameObject.SetActive(false);
				break;
			case QuestList.boostTypeEnum.money:
				event_drop.gameObject.SetActive(false);
				event_ap.gameObject.SetActive(false);
				event_exp.gameObject.SetActive(false);
				event_coin.gameObject.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// The next, new and clear setters each toggle one child of the parent and skip it when that
	/// child is missing.
	/// </summary>
	public void SetIsCurrent(bool isCurrent)
	{
		var next = transform.parent.Find("next");
		if (next != null)
		{
			next.gameObject.SetActive(isCurrent);
		}
	}

	public void SetNewState(bool isNew)
	{
		var state_new = transform.parent.Find("state_new");
		if (state_new != null)
		{
			state_new.gameObject.SetActive(isNew);
		}
	}

	public void SetClearState(bool isClear)
	{
		var state_clear = transform.parent.Find("state_clear");
		if (state_clear != null)
		{
			state_clear.gameObject.SetActive(isClear);
		}
	}

	/// <summary>
	/// Takes the part ID from the last two characters of the parent's name and parses it to drop a
	/// leading zero, so stage_05 gives "5". The part counts as clear only when no QuestListSubTrn
	/// entry for it has clear == 0, which makes a part with no entries clear.
	/// </summary>
	public void CheckClearState()
	{
		var isClear = true;
		var stageId = transform.parent.name;
		var partId = int.Parse(stageId.Substring(stageId.Length - 2,2)).ToString();
		// The loop body only clears the flag, so the loop acts as an existence check.
		foreach (var element in ISettingGetter<JsonData_QuestListSubTrn, QuestListSubTrn>.GetAll()
			.Where(e => e.Value.partId == partId && e.Value.clear == 0))
		{
			isClear = false;
		}
		SetClearState(isClear);
	}
}
