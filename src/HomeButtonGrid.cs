/*
 * Connects the home screen buttons to lobby events: each button that is found gets an onClick
 * trigger to a method on APEvent_Lobby_Home. The gift and friend buttons are also bound to user
 * profile parameters, and button 05 is hidden as soon as it is wired. Button 06 is looked up under
 * the parent and shown or hidden every frame from the pvp24_ranking_bool master flag. The static
 * instance lets GetCursorDic map cursor target names to child objects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ホーム画面のボタン管理用
/// </summary>
[AddComponentMenu("")]
public class HomeButtonGrid : UIControllBase
{
    UIButton notice_gift_button;

    Transform home_button_01;
    Transform home_button_02;
    Transform home_button_03;
    Transform home_button_04;
    Transform home_button_05;
    Transform home_button_06;

    /// <summary>
    /// FindやGetIncetanceで検索できる様に
    /// </summary>
    private static HomeButtonGrid mInstance;

    protected override void awakeControll()
    {
        APEvent_Lobby_Home _eventView = gameObject.AddComponent<APEvent_Lobby_Home>();

        mInstance = this;
        home_button_01 = findObject<Transform>("home_button_01");
        home_button_02 = findObject<Transform>("home_button_02");
        home_button_03 = findObject<Transform>("home_button_03");
        home_button_04 = findObject<Transform>("home_button_04");
        home_button_05 = findObject<Transform>("home_button_05");
        // Searched from the parent's object, so this button can sit outside this grid.
        home_button_06 = findObject<Transform>(transform.parent.gameObject, "home_button_06");

		if (home_button_01 != null)
        {
            AddEventTrigger(home_button_01.gameObject, _eventView, "Event_Select_Telegram", "onClick");
        }
		
		if (home_button_02 != null)
        {
            AddEventTrigger(home_button_02.gameObject, _eventView, "Event_Select_Giftbox", "onClick");
            ParameterUserProfile.instance.AttachParameter(home_button_02.gameObject, ParameterUserProfile.Parameters.notice_gift);
            notice_gift_button = home_button_02.GetComponent<UIButton>();
        }
		
		if (home_button_03 != null)
        {
            AddEventTrigger(home_button_03.gameObject, _eventView, "Event_Select_Friend", "onClick");
            ParameterUserProfile.instance.AttachParameter(home_button_03.gameObject, ParameterUserProfile.Parameters.num_requestfriend);
        }
		
		if (home_button_04 != null)
        {
            AddEventTrigger(home_button_04.gameObject, _eventView, "Event_Select_Other", "onClick");
        }
		
		if (home_button_05 != null)
        {
            AddEventTrigger(home_button_05.gameObject, _eventView, "Event_Select_Dungeon", "onClick");
            // Gets a trigger but is deactivated at once; nothing in this class turns it back on.
            NGUITools.SetActive(home_button_05.gameObject, false);
        }

        if (home_button_06 != null)
        {
            AddEventTrigger(home_button_06.gameObject, _eventView, "Event_Select_Pvp24", "onClick");
        }
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
        // Read again every frame, so a change to the master flag takes effect without rebuilding
        // the screen.
        bool view = MstDefinesGetter.GetCommon().pvp24_ranking_bool;
        if (home_button_06 != null)
        {
            NGUITools.SetActive(home_button_06.gameObject, view);
        }
    }

    protected override void destroyControll()
    {
        // Cleared so that GetCursorDic returns an empty dictionary after destruction.
        mInstance = null;
    }

	/// <summary>
	/// UIObjectNav用カーソルターゲットのディクショナリを返す。
	/// </summary>
	public static Dictionary<int, GameObject> GetCursorDic()
    {
		Dictionary<int, GameObject> dic = new Dictionary<int, GameObject>();
		if (mInstance != null)
        {
			// Passing true includes inactive children, so hidden buttons can still be cursor
			// targets.
			Transform[] all_transforms = mInstance.GetComponentsInChildren<Transform>(true);
			// For each eCursorTarget name, the first child with exactly that name is stored under
			// the enum's integer value; names with no matching child are skipped.
			foreach (string curName in System.Enum.GetNames(typeof(NaviCharacterController.eCursorTarget)))
            {
				Transform target = System.Array.Find(all_transforms, (c) => c.name == curName);
				if (target != null)
                {
					var curueEnum = (NaviCharacterController.eCursorTarget)System.Enum.Parse(typeof(NaviCharacterController.eCursorTarget), target.name);
					dic.Add((int)curueEnum, target.gameObject);
				}
			}
		}

		return dic;
	}
}
