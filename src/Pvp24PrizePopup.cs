/*
 * Shows a list of PvP24 ranking prizes one dialog at a time and calls a finish action after the
 * last one. SetParam resets to the first entry and fills the title and message. Each OK press
 * plays the out animation and moves to CLOSE_DIALOG, where updateControll waits for the animator
 * to reach its end state or for one second. It then fills the next entry and plays the in
 * animation. After the last entry the popup hides itself and invokes the action set by
 * SetFinishAciton.
 */
using LitJson;
using UnityEngine;

public class Pvp24PrizePopup : UIControllBase
{
	enum eStep
	{
		OPEN_DIALOG = 0,
		CLOSE_DIALOG,
		END,
	}
	
	/// <summary>
	/// OPEN_DIALOG waits for input, CLOSE_DIALOG waits out the closing animation before the next
	/// entry, and END follows the last entry.
	/// </summary>
	private eStep mStep = eStep.OPEN_DIALOG;
	
	private UILabel Label_title;
	private UILabel Label_message;
	
	private UIButton ok_btn;

	private Animator animator;
	/// <summary>
	/// Seconds since the last animator trigger; caps the CLOSE_DIALOG wait at one second.
	/// </summary>
	private float elapsed;

	/// <summary>
	/// Index of the entry shown now; OnOkButton advances it before the closing animation, so
	/// NextParamStep fills the already advanced entry.
	/// </summary>
	private int dataIndex;
	private Pvp24PrizeDialogInfo[] _datalist;

	private System.Action end_action;

	public bool IsActive { get { return this.gameObject.activeSelf; } }
	
	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}
	
	public void SetFinishAciton(System.Action action)
	{
		end_action = action;
	}

	public void SetParam(Pvp24PrizeDialogInfo[] datalist)
	{
		_datalist = datalist;

		mStep = eStep.OPEN_DIALOG;
		dataIndex = 0;
		if (_datalist != null && dataIndex < _datalist.Length)
		{
			UpdataParam(_datalist[dataIndex]);
		}
	}

	private void OnOkButton()
	{
		// Presses during the closing animation are ignored so one press cannot skip more than one
		// entry.
		if (mStep == eStep.CLOSE_DIALOG)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// 次のデータ
		dataIndex++;
		if (_datalist != null && dataIndex < _datalist.Length)
		{
			if (animator != null)
			{
				animator.SetTrigger("out");
				elapsed = 0.0f;
				mStep = eStep.CLOSE_DIALOG;
			}
		}
		else
		{
			mStep = eStep.END;
			SetView(false);

			if (end_action != null)
			{
				end_action();
			}
		}
	}

	private void NextParamStep()
	{
		if (_datalist != null && dataIndex < _datalist.Length)
		{
			UpdataParam(_datalist[dataIndex]);
		}
		
		mStep = eStep.OPEN_DIALOG;
		
		if (animator != null)
		{
			animator.SetTrigger("in");
			elapsed = 0.0f;
		}
	}

	private void UpdataParam(Pvp24PrizeDialogInfo data)
	{
		Label_title.text = string.Empty;
		Label_message.text = string.Empty;

		if (data != null)
		{
			// Seven slots are built because seven reward arguments are passed to the message
			// below; slots beyond data.reward are set to empty.
			string[] reward = new string[7];
			for (int i = 0; i < 7; i++)
			{
				if (data.reward != null && i < data.reward.Length)
				{
					PresentData present = data.reward[i];

					switch (present.category)
					{
					case PresentData.DataCategory.Card:
					{
						int id = present.itemId;
						string id_str = id.ToString();
						
						if (MonsterManager.IsCharaId(id))
						{
							MstMonster mstCardChara = ISettingGetter<JsonData, MstMonster>.table(id_str);
							// The name is left-aligned in a 12-character field before the count,
							// so a 5-character name gets 7 trailing spaces.
							reward[i] = string.Format("{0,-12}×{1}", mstCardChara.name, present.count);
						}
						else if (MonsterManager.IsEquipId(id))
						{
							WeaponData mstWeapon = ISettingGetter<JsonData, WeaponData>.table(id_str);
							reward[i] = string.Format("{0,-12}×{1}", mstWeapon.name, present.count);
						}
						else if (MonsterManager.IsItemId(id))
						{
							ItemData mstItem = ISettingGetter<JsonData, ItemData>.table(id_str);
							reward[i] = string.Format("{0,-12}×{1}", mstItem.name, present.count);
						}
					}
				    	break;
				    case PresentData.DataCategory.Item:
				    {
						int id = present.itemId;
						string id_str = id.ToString();
						
						// A fallback text with the raw id, replaced by the item name when the id
						// is an item id.
						reward[i] = string.Format("アイテム(id={0})", id);
						if (MonsterManager.IsItemId(id))
						{
							ItemData mstItem = ISettingGetter<JsonData, ItemData>.table(id_str);
							reward[i] = string.Format("{0,-12}×{1}", mstItem.name, present.count);
						}
					}
						break;
					case PresentData.DataCategory.ChargePoint:
					// Both point categories show the same label and count.
					case PresentData.DataCategory.NoChargePoint:
						reward[i] = string.Format("{0,-12}×{1}", "緋水晶", present.count);
						break;
					case PresentData.DataCategory.Money:
						reward[i] = string.Format("{0}クレジット", present.count);
						break;
					case PresentData.DataCategory.FriendPoint:
						reward[i] = string.Format("{0}フレンドP", present.count);
						break;
					case PresentData.DataCategory.NaviChara:
						// If no data is found for itemKey the slot stays null, as it does for any
						// category not listed in this switch.
						Navichara_Info navi = NavicharaInfoGetter.GetData(present.itemKey);
						if (navi != null)
						{
							reward[i] = string.Format("ナビキャラ({0})", navi.chara_name);
						}
						break;
					}
				}
				else
				{
					reward[i] = string.Empty;
				}
			}
			
			string category_label = "Pvp24Menu.PrizePopupMonth";
			// Type 2 and any unlisted type use the monthly message key; only type 3 uses the other
			// one.
			switch (data.type)
			{
			case 2:
				category_label = "Pvp24Menu.PrizePopupMonth";
				break;
			case 3:
				category_label = "Pvp24Menu.PrizePopup";
				break;
			}
			
			// The formatted message must contain a comma: part 0 becomes the title and part 1 the
			// body.
			string[] dialog_style = Messages.get(LocationEntityBase<Lobby_Pvp24>.getInstance().transform, category_label,
			                                     data.rankingPoint, reward[0],reward[1],reward[2],reward[3],reward[4],reward[5],reward[6]).Split(',');

			Label_title.text = dialog_style[0];
			Label_message.text = dialog_style[1];
		}
	}

	protected override void awakeControll()
	{
		animator = gameObject.GetComponent<Animator>();
		
		Label_title = this.getWidget<UILabel>("title");
		Label_message = this.getWidget<UILabel>("Label_message");
		ok_btn = this.getWidgetContainer<UIButton>("ok_btn");
		if (null != ok_btn)
		{
			AddEventTrigger(ok_btn.gameObject, this, "OnOkButton", "onClick");
		}
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		switch (mStep)
		{
		case eStep.OPEN_DIALOG:
			break;
		case eStep.CLOSE_DIALOG:
			elapsed += Time.deltaTime;
			// One second is a fallback so the popup moves on even if the popup_end state is never
			// reported.
			if (1.0f <= elapsed)
			{
				NextParamStep();
			}
			else if (animator != null)
			{
				AnimatorStateInfo ani_info = animator.GetCurrentAnimatorStateInfo(0);
				
				if (ani_info.IsName("Base Layer.popup_end"))
				{
					NextParamStep();
				}
			}
			break;
		}
	}

	protected override void destroyControll()
	{
	}
}
