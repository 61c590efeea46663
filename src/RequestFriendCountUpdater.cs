using UnityEngine;

/// <summary>
/// Friend 要求数表示
/// </summary>
public class RequestFriendCountUpdater : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        //アイコンがこちらのコンポーネントにあるのでそちらの取得
        int requestCount = ParameterUserProfile.OwnerProfile.FriendRequest;

        //対象
        UISprite icon = this.GetComponent<UISprite>();
        UILabel label = this.GetComponentInChildren<UILabel>();


        // A count of zero hides both the icon and the number. Any other value, including negative,
        // is shown as is.
        if (requestCount == 0)
        {
            //要求がない場合は非表示
            icon.enabled = false;
            label.enabled = false;
            return;
        }
        else
        {
            //要求があるときは表示
            icon.enabled = true;
            label.enabled = true;
            
        }



        //表示テキスト
        string dispText = string.Empty;
        dispText = requestCount.ToString();

        label.text = dispText; //数字を表示
	}
}
