/*
 * Handles the tutorial nickname prompt. InitSetting clears the label and input and limits input to
 * 10 characters. PushOKButton sends the text through ChangeNickName, and DispResult reacts to the
 * returned status. Status 0 or 121002 hides the prompt, sends a tutorial play log and, once that
 * is loaded, picks character 100001 and triggers the character dialog's yes handler. Any other
 * status shows a one-button notice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DecideNameDialogController : MonoBehaviour
{
    private static DecideNameDialogController mInstance;            //■ 自身のインスタンス
    private readonly string DEFAULT_NAME = string.Empty;
    public static DecideNameDialogController getInstance()
    {
        return mInstance;
    }

    public virtual void OnDestroy()
    {

    }

    // Use this for initialization
    void Awake()
    {
        mInstance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitSetting()
    {
        UILabel label = mInstance.gameObject.transform.Find("UI_layout_tutorial_name/popup_window/field_name/Label_name").GetComponent<UILabel>();
        label.text = DEFAULT_NAME;

        //名前入力なのでデフォルト値から変更
        UIInput input = mInstance.gameObject.transform.Find("UI_layout_tutorial_name/popup_window/field_name").GetComponent<UIInput>();
        input.value = DEFAULT_NAME;
		input.characterLimit = 10;
    }

    public void PushOKButton()
    {
		UIInput input = mInstance.gameObject.transform.Find("UI_layout_tutorial_name/popup_window/field_name").GetComponent<UIInput>();
		//何も書いていないときはデフォルト値にする
		if (string.IsNullOrEmpty (input.value)) {
			input.value = DEFAULT_NAME;
		}
        this.ChangeNickName(input.value);
    }

	/*
	--------------- -
	 ニックネームの変更
	--------------- -
	 */
	private void ChangeNickName(string nickname)
	{

        // A new request component is added on each press, and its data_status is what the queued
        // callback passes on.
        LoadJsons_ChangeNickName load = base.gameObject.AddComponent<LoadJsons_ChangeNickName>();
        load.nickname = nickname;
        load.send_auto_suffix = 1;

		//	通信完了時実行処理
		Action callback = () => {
			// The queue, under the fixed id ChangeNickName, runs this once the request reports
			// loaded.
			this.DispResult(load.data_status);
		};

		// 通信キューを作る
		QueboxCollection.createQueboxAndAddQue("ChangeNickName",() =>{ return load.isLoaded();}, () => {callback();});
	}

	/*
	--------------- -
		通信完了処理(ここから)
	--------------- -
	 */
	//	結果表示
	void DispResult(int result)
	{

		//	結果コードに合わせたイベントダイアログを得る
		int resultNum = 0;

		// Maps the status to the message part used as the body; for example, 121005 selects part 5
		// and an unknown status part 9, so the message needs ten comma-separated parts.
		switch (result)
		{
		case 0:
			resultNum = 1;
			break;
		case 121004:
			resultNum = 3;
			break;
		case 121001:
			resultNum = 4;
			break;
		case 121005:
			resultNum = 5;
			break;
		case 121002:
			resultNum = 6;
			break;
		case 121003:
			resultNum = 7;
			break;
		case 121006:
			resultNum = 8;
			break;
		default:
			resultNum = 9;
			break;
		}

		// 成功かすでに存在する名前だったら消えるように
		if (result == 0 || result == 121002)
		{

			// 成功
			if (121002 != result)
			{
				// 変更した名前を取ってくる
				ChangeNickName load = LoadJsons_ChangeNickName.getChangeNickNameResult();
                Debug.Log("NickName : {0}====================================================", load.nickname);
                // Only status 0 reads the name back from the change result; with 121002 the
                // profile nickname is left unchanged.
                ParameterUserProfile.OwnerProfile.nickname = load.nickname;
			}

			mInstance.gameObject.SetActive(false);
            //プレイログセット

            LoadJsons_SetPlaylog sendPlaylog = BackGroundFrame.getInstance().gameObject.GetComponent<LoadJsons_SetPlaylog>();
            if (sendPlaylog != null)
            {
                UnityEngine.Object.Destroy(sendPlaylog);
            }
            sendPlaylog = BackGroundFrame.getInstance().gameObject.AddComponent<LoadJsons_SetPlaylog>();
            // Any earlier play-log component on the background frame is replaced, and its keys and
            // values are filled for the name step before the queue waits on it.
            PlayLog.getTutorialProgress(Define.eTutorialID.name, out sendPlaylog.playlog_keys, out sendPlaylog.playlog_values);

            Action next = () => 
            {
                // Character 100001 is chosen and confirmed without showing the character dialog,
                // leading straight into its init-game request.
                DecideCharacterDialogController.getInstance().SetActive(100001);
                DecideCharacterDialogController.getInstance().PushYesButton();
            };

            QueboxCollection.createQueboxAndAddQue("TutorialPlayLogSet", () => { return sendPlaylog.isLoaded(); }, () => { next(); }); 

			return;
		}

		string[] messages = Messages.get(Tutorial.getInstance ().transform, "DecideNameDialogController.DispResult").Split(',');    //「お知らせ」の文言用の配列
		Dictionary<DialogController.selector, DialogController.Customize> dictionary = new Dictionary<DialogController.selector, DialogController.Customize>
		{
			{
				//押せるボタンが一つだけの時はsubmitを使用すること
				DialogController.selector.submit,
				new DialogController.Customize
				{
					text = messages[2],	//画面上のテキスト
					//ポップアップを消す
					action = () =>
					{
						DialogController.setActive (false);
					},
				}
			}
		};
		// Part 0 is the title, the part chosen by the switch is the body, and part 2 labels the
		// only button.
		DialogController.setActive (messages [0], messages [resultNum], dictionary);

	}

	/*
	--------------- -
		通信完了処理(ここまで)
	--------------- -
	 */
}
