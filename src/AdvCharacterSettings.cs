/*
 * Sets this object's UISprite atlas and sprite from a message parameter "objectName,spriteName",
 * taking the UIAtlas from the object so named.
 */
using UnityEngine;

/// <summary>
///キャラクター設定
/// </summary>
public class AdvCharacterSettings : MonoBehaviour {

	void Start () {

    }
	
	void Update () {
	
	}


	/// <summary>
	/// キャラクターのアトラス設定
	/// </summary>
    /// <param name="args">アトラスを指定のUIスプライトがあるオブジェクト名とスプライトの名前</param>
    void SetAtlas(VALVORIASendMessageTelegram args)
    {
        // E.g. "AtlasHolder,face01" finds AtlasHolder and shows sprite face01; fields after the
        // second are ignored.
        string[] name = args.Parameter.Split(',');
        GameObject obj = GameObject.Find(name[0]);
        UIAtlas atlas = (UIAtlas)obj.GetComponent("UIAtlas");
        UISprite sp = (UISprite)GetComponent("UISprite");
        sp.atlas = atlas;
        sp.spriteName = name[1];
    }
}
