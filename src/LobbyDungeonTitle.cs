/*
 * Shows the dungeon lobby story title and the event and side-story announce badges. Update
 * rewrites the title label every frame from the static target_message and open_page values.
 * GuerrillaInfoCheck asks APEvent_Lobby_Dungeon to check events, then refreshes the badges through
 * SetGuerrillaInfoView. Start and OnDestroy keep a static handle to the live component.
 */
using LLNetwork;
using UnityEngine;

/// <summary>
/// Lobby_Dungeon title
/// </summary>
public class LobbyDungeonTitle : MonoBehaviour
{
    public static int target_message = 0;
    public static int open_page = 0;
    /// <summary>
    /// Null before Start and after OnDestroy, so callers of GetInstanse must check it.
    /// </summary>
    private static LobbyDungeonTitle instanse = null;

    string message = string.Empty;
    string secret_message = string.Empty;

    public void OnDestroy()
    {
        instanse = null;
    }

    public static LobbyDungeonTitle GetInstanse()
    {
        return instanse;
    }

    // Update is called once per frame
    void Update()
    {
        message = Messages.get(LocationEntityBase<Lobby_Dungeon>.getInstance().transform,"Story.Title" + target_message);
        secret_message = Messages.get(LocationEntityBase<Lobby_Dungeon>.getInstance().transform,"Story.TitleSecret");

        Transform book_label_transform = gameObject.transform.FindChild("title/title_Label");
        UILabel book_label = book_label_transform.GetComponent<UILabel>();
        // The normal title shows when open_page is past target_message or when target_message is
        // zero. For target_message 3, open_page 4 shows Story.Title3, while open_page 3 shows the
        // secret title.
        if (open_page > target_message || target_message == 0)
        {
            book_label.text = message;
        }
        else 
        {
            book_label.text = secret_message;
        }
    }

    void Start()
    {
        instanse = this;
    }

    public void GuerrillaInfoCheck()
    {
        APEvent_Lobby_Dungeon.current_categ = new QuestCategList() { type = (int)CommonQuestType.Extra };
        APEvent_Lobby_Dungeon.current_categ.types.Add((int)CommonQuestType.Extra);
        APEvent_Lobby_Dungeon.current_categ.types.Add((int)CommonQuestType.SideStory);

        APEvent_Lobby_Dungeon.CheckEventList(() =>
        {
            this.SetGuerrillaInfoView();
        });
        // Cleared once CheckEventList returns, so the category is set only for the length of that
        // call.
        APEvent_Lobby_Dungeon.current_categ = null;
    }

    private void SetGuerrillaInfoView()
    {
        var dic = ISettingGetter<JsonData_QuestListTrn, QuestListTrn>.GetAll();
        Transform btn_event_transform = gameObject.transform.FindChild("btn_event/announce_base");
        Transform btn_info_story_transform = gameObject.transform.FindChild("btn_side_story/announce_base");
        bool event_bl = false;
        bool info_story_bl = false;

        // A badge is shown if at least one enabled entry has that announce type. Entries with
        // other announce types are ignored.
        foreach (var setting in dic)
        {
            switch ((QuestQuestType.EAnnounceType)setting.Value.announceType)
            {
            case QuestQuestType.EAnnounceType.EVENT:
                if (setting.Value.isEnabled)
                {
                    event_bl = true;
                }
                break;
            case QuestQuestType.EAnnounceType.INFO_STORY:
                if (setting.Value.isEnabled)
                {
                    info_story_bl = true;
                }
                break;
            }
            
        }
        NGUITools.SetActive(btn_event_transform.gameObject, event_bl);
        NGUITools.SetActive(btn_info_story_transform.gameObject, info_story_bl);
        // Releases the lobby screen mask once both badges are set.
        ScreenMaskController.setActive(false, "LLState_Lobby_Dungeon");
    }
}
