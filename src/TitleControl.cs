/*
 * Title screen UI: on start it fills the version label and the user ID label, then requests the
 * title BGM; the other hooks are empty.
 */
using UnityEngine;

public class TitleControl : UIControllBase
{
    private UISprite mBannerIcon = null;

    protected override void awakeControll()
    {
    }

    protected override void startControll () {
	    UILabel ver = getWidget<UILabel>("version");
        if(ver != null) {
		    if(LoaderSetting.instance.Debug_LoadPrefab_Level > 1) {
			    ver.text = "VER." + LoaderSetting.instance.CLIENT_VERSION;
		    }
		    else {
			    var splitter = LoaderSetting.instance.CLIENT_VERSION.Split('.');
			    ver.text = "VER." + splitter[0] + "." + splitter[1] + "." + splitter[2];
		    }
        }

        UILabel id = getWidget<UILabel>("ID");
        if (id != null)
        {
            var uid = Account.getTutorial.userUidD12;
            // The ID shows only when it is not empty and the account is not an instant one;
            // otherwise the label is hidden.
            if (!string.IsNullOrEmpty(uid) && (!Account.isCreateInstantAccount()))
            {
                id.text = "ID:" + uid;
            }
            else
            {
                id.gameObject.SetActive(false);
            }
        }
        // Requests the looping title track with a separate intro clip.
        SystemBase<AudioManager2>.Instance.ReqBGM("bgm_Title_loop",true,"bgm_Title_into");
    }

    protected override void updateControll ()
    {
    }

    protected override void destroyControll()
    {
    }
}
