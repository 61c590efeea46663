/*
 * Runs the Twitter linkage screen from static state shared by all its instances: one
 * TwitterCaller, the saved linkage record and its save interface, the PIN and tweet labels, and
 * the linkage buttons. The first Awake adds the caller and gives it the stored access token. The
 * object named twitter then finds its child controls, hides the PIN field, sets the button state
 * and fills in the tweet text. Authorizing shows the PIN field, approving passes the PIN label to
 * the caller, and tweeting asks for confirmation first. SaveTwitter_Save stores a token and marks
 * the record as linked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

internal class APEvent_Lobby_OtherTwitter : APEvent_Lobby_ChildBase
{
    /// <summary>
    /// Controls that ChangeAuthEnable shows or hides together; Awake registers only field_pin here,
    /// after clearing the dictionary.
    /// </summary>
    private static Dictionary<string , GameObject> m_auth_objects
        = new Dictionary<string, GameObject>();

    private static UILabel m_pin;
    private static UILabel m_twit;
    private static TwitterCaller m_TwitterCaller;
    private static Savedata_OtherTwitter twitter = null;
    private static SaveGame savetwitter = null;
    private static UIButton[] mTwitterButton;
    

    private static bool mIsButtonActive = false;
    private static List<Color> mDefaultButtonColor = new List<Color>();

    /// <summary>
    /// Set by another screen to ask for an invite message; Awake uses it once and sets it back to
    /// null.
    /// </summary>
    public static string twitter_message_uid;

    /// <summary>
    /// When true, back goes to the friend-invite screen instead of the other menu, and that back
    /// press resets it.
    /// </summary>
    public static bool from_friendinvite = false;

    /// <summary>
    /// Drops the cached references so the next Awake creates a new caller and reloads the save. The
    /// loaded record, the button-state flag and the two public fields are left unchanged.
    /// </summary>
    public static void Clear()
    {
        m_pin = null;
        m_twit = null;
        m_TwitterCaller = null;
        savetwitter = null;
        m_auth_objects.Clear();
        mTwitterButton = null;
    }

    void Awake(){
        // This block runs before the save block below, so on the first Awake the caller already
        // exists when SetResponse receives the loaded token.
        if (m_TwitterCaller == null)
        {
            // Added to this object's grandparent, not to this object.
            m_TwitterCaller 
                = transform.parent.transform.parent.gameObject.AddComponent<TwitterCaller>();
            if (savetwitter != null)
            {
                m_TwitterCaller.SetResponse(twitter.response);
            }
        }

        if (savetwitter == null)
        {
            savetwitter = LocationDefault<BackGroundFrame>.getSaveInstance();
            // The stored token is loaded once, when the save interface is first set up; a caller
            // created later gets it from the loaded record.
            m_TwitterCaller.SetResponse(SaveTwitter_Load());
        }

        if (name.Equals("twitter"))
        {
            // Passing true includes inactive descendants, so hidden controls can still be found by
            // name.
            var list = gameObject.GetComponentsInChildren<Transform>(true).ToList();

            // 認証　PIN ここから
            m_pin = UtilityGame.FindTransform(list, "field_pin_base").gameObject
            .GetComponentInChildren<UILabel>();
            // 認証　PIN ここまで
            m_auth_objects.Clear();
            m_auth_objects.Add("field_pin", UtilityGame.FindTransform(list, "field_pin").gameObject);
            // The PIN field starts hidden; Event_Select_Auth shows it.
            ChangeAuthEnable(false);

            // 連動ボタン ここから
            InitTwitterButton(UtilityGame.FindTransform(list, "btn_twitter").gameObject);
            // A record saved as linked re-enables the buttons that InitTwitterButton has just
            // disabled.
            if (twitter.twitter_relay)
            {
                SetTwitterButtonActive(true);
            }
            // 連動ボタン ここまで

            // ツィート ここから
            m_twit = UtilityGame.FindTransform(list, "field_twitter").GetComponentInChildren<UILabel>();
            // A pending invite uid is used only while the friend screen entity exists. The text
            // goes into the UIInput, and the uid is cleared so it is applied once.
            if(LocationEntityBase<Lobby_Friend>.getInstance() != null && twitter_message_uid != null){
                var text = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_FriendInvite.Event_Tweet_process",twitter_message_uid);
                Debug.Log(text);
                UtilityGame.FindTransform(list, "twitter_message").GetComponentInChildren<UIInput>().value = text;
                twitter_message_uid = null;
            }else{
                // Default 文言を設定する
                var text = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherTwitter.Default");
                UtilityGame.FindTransform(list, "Label_twitter_string").GetComponent<UILabel>().text = text;
            }
            // ツィート ここまで

            // 注意喚起テキスト ここから
            var notice = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherTwitter.Notice");
            UtilityGame.FindTransform(list, "twitter_text").GetComponent<UILabel>().text 
                = notice;
            // 注意喚起テキスト ここまで
        }
    }

    void Update(){
        var state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherTwitter>();
        if(!state.isInit){
            LobbyFooterPartsController.SetBackBtnMethod(gameObject,"Event_Select_Back");
            state.isInit=true;
        }
    }

    // オブジェクト有効無効化
    public static void ChangeAuthEnable(bool enable)
    {
        foreach (var obj in m_auth_objects.Values)
        {
            NGUITools.SetActive(obj, enable);
        }
    }

    // ここから Twitter 連動

    private void InitTwitterButton(GameObject obj)
    {
        mTwitterButton = obj.GetComponents<UIButton>();
        // The original default colours are stored in the same order as mTwitterButton, so
        // SetTwitterButtonActive can restore them by index.
        mDefaultButtonColor.Clear();

        foreach (UIButton buton in mTwitterButton)
        {
            mDefaultButtonColor.Add(buton.defaultColor);
        }

        for (int i = 0; i < mTwitterButton.Length; i++)
        {
            mTwitterButton[i].defaultColor = mTwitterButton[i].disabledColor;
            mTwitterButton[i].isEnabled = false;
        }
        mIsButtonActive = false;
    }

    public static void SetTwitterButtonActive(bool b)
    {
        if (mTwitterButton == null) return;

        // Returns early when the buttons are not set up or are already in the requested state.
        if (mIsButtonActive == b) return;

        if (mTwitterButton == null)
        {
            return;
        }
        // Disabling swaps in each button's disabled colour as its default, and enabling puts back
        // the colour saved at the same index.
        for (int i = 0; i < mTwitterButton.Length; i++)
        {
            if (!b)
            {
                mTwitterButton[i].defaultColor = mTwitterButton[i].disabledColor;
            }
            else
            {
                mTwitterButton[i].defaultColor = mDefaultButtonColor[i];
            }
            mTwitterButton[i].isEnabled = b;
        }

        mIsButtonActive = b;
    }

    // ここまで Twitter 連動

    //----------------------------------------------------------------------------
    // 戻るボタンが押されたときに遷移する先を templete method に従い返却。
    //----------------------------------------------------------------------------
    protected override Type backState(){
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

        if(from_friendinvite){
            // Cleared here, so the next back press from this screen goes to the other menu again.
            from_friendinvite = false;
            string method_path = "APEvent_Lobby.Event_Select_Friend";   //呼び出し先
            APEvent_Lobby_Home.callInformationWindow(method_path);
            return(typeof(LLState_Lobby_FriendInvite));
        }
        APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Other));
        return(typeof(LLState_Lobby_Other));
    }

    //------------------------------------------------------------
    // ソーシャル連動画面へ
    //------------------------------------------------------------
    private void Event_Select_Social() {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        changeState(typeof(LLState_Lobby_OtherSocial));
    }

    //-------------------------------------------------
    // Auth 実行し、Web ブラウザを開く
    //-------------------------------------------------
    private void Event_Select_Auth()
    {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
        m_TwitterCaller.Auth();
        // The PIN field is shown as soon as Auth is called, so a PIN can be typed for
        // Event_Select_Approval.
        ChangeAuthEnable(true);
    }

    // PIN 認証
    private void Event_Select_Approval()
    {
        string text = m_pin.text;
        // Only a non-empty PIN is passed to Approval; otherwise the cannot-click sound plays and
        // nothing is sent.
        if ( text != null && text != string.Empty)
        {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
            m_TwitterCaller.Approval(m_pin);
        }
        else
        {
			SystemBase<AudioManager2>.Instance.ReqSE("se_CannotClick");
        }
    }

    //-------------------------------------------------
    // ツイート
    //-------------------------------------------------
    private void Event_Select_Tweet()
    {
        string text = m_twit.text;
        if (text != null && text != string.Empty)
        {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

			// Field 0 of the message is the title and fields 1 and 2 are the yes and no labels.
			// The dialog body is the tweet text itself, and only yes calls Tweet.
			string[] word = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherTwitter.Event_Select_Tweet").Split(',');
			var dic = new Dictionary<DialogController.selector, DialogController.Customize>()
			{
				{DialogController.selector.yes, new DialogController.Customize()
					{
						text = word[1],
						action = delegate()
						{
							DialogController.setActive(false);
							m_TwitterCaller.Tweet(m_twit);
						}
					}
				},
				{DialogController.selector.no, new DialogController.Customize()
					{
						text = word[2],
						action = delegate()
						{
							DialogController.setActive(false);
						}
					}
				}
			};
			DialogController.setActive(word[0], text, dic);
        }
        else
        {
			SystemBase<AudioManager2>.Instance.ReqSE("se_CannotClick");
        }
    }

    public static void SaveTwitter_Save(AccessTokenResponse response)
    {
        // Needs twitter and savetwitter from an earlier Awake. It marks the record as linked and
        // stores it together with the new token.
        twitter.twitter_relay   = true;
        twitter.response        = response;
        savetwitter.Store(twitter);
    }

    public static AccessTokenResponse SaveTwitter_Load()
    {
        // With no stored record, a new unlinked record with a tweet count of 0 is used. It is not
        // stored here, and the method returns whatever response that record holds.
        twitter = savetwitter.Read<Savedata_OtherTwitter>();
        if (twitter == null)
        {
            twitter = new Savedata_OtherTwitter()
            {
                twitter_relay = false,
                tweet_count = 0
            };
        }
        return twitter.response;
    }

    public static void TweetCountup()
    {
        // Counts in memory only; the new count is written when SaveTwitter_Save next stores the
        // record.
        twitter.tweet_count++;
    }

}
