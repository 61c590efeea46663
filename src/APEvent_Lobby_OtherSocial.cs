/*
 * Handles the social screen of the other menu. Choosing the review link plays a sound and sends a
 * social-linkage log through a LoadJsons_SocialLinkage component on this object. The review URL
 * from the message table opens only after that request reports loaded. The Twitter entry switches
 * to the Twitter state, and back returns to the other menu.
 */
using UnityEngine;
using System;

//------------------------------------------------------------
// 「その他」＞「ソーシャル」
//------------------------------------------------------------
internal class APEvent_Lobby_OtherSocial : APEvent_Lobby_ChildBase
{
    //----------------------------------------------------------------------------
    // 戻るボタンが押されたときに遷移する先を templete method に従い返却。
    //----------------------------------------------------------------------------
    protected override Type backState(){
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        return(typeof(LLState_Lobby_Other));
    }


    //------------------------------------------------------------
    // レビューサイトへ飛ぶ
    //------------------------------------------------------------
    private void Event_Move_ReviewPage() {
        // The URL is the message entry read by GetUrl_Android; it is trimmed before opening so
        // that spaces or line breaks around the message text do not reach OpenURL.
        string url = GetUrl_Android();
        Action callback = delegate() {
            Application.OpenURL(url.Trim());
        };
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        PostSocialReview(callback);
    }
    private string GetUrl_iPhone() {
        return Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherSocial.GetUrl_iPhone");
    }
    private string GetUrl_Android() {
        return Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherSocial.GetUrl_Android");
    }
    private string GetUrl_Common() {
        return Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherSocial.GetUrl_Common");
    }

    //-------------------------------------------------
    // ツイッター画面へ
    //-------------------------------------------------
    private void Event_Select_Twitter() {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        changeState(typeof(LLState_Lobby_OtherTwitter));
    }

    //----------------------------------------------------------------------------
    // ソーシャル連動ログ送信
    //----------------------------------------------------------------------------
    private void PostSocialReview(Action callback) {
        // Any loader left on this object by an earlier tap is destroyed first, so repeated taps do
        // not stack loader components.
        var work = this.gameObject.GetComponent<LoadJsons_SocialLinkage>();
        if(work != null){
            GameObject.Destroy(work);
        }
        work = this.gameObject.AddComponent<LoadJsons_SocialLinkage>();
        work.social_type = 0;
        // The request carries social_type 0 and the current UTC time as a Unix timestamp; the
        // quebox runs the URL callback once isLoaded returns true.
        work.create_date = LoadJsons_SocialLinkage.GetUnixTimeStamp(DateTime.UtcNow);
        QueboxCollection.createQueboxAndAddQue("PostSocialReview",()=>work.isLoaded(),()=>callback());
    }
}
