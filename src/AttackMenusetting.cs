using System;
using LitJson;

/// <summary>
/// Attack menusetting.
/// アタックメニュー演出に関する設定
/// </summary>
[System.Serializable]
public class AttackMenusetting : ISetting
{
    #region params
    #region AMM-11※①情報表示演出に関する設定
    ///<summary>
    ///AMM-1112※トータル実行時間
    ///</summary>
    public double menu_duration { get; set; }

    ///<summary>
    ///AMM-1113※移動Tween種別
    ///</summary>
    public string menu_tween { get; set; }

    ///<summary>
    ///AMM-1114※隠れ場所
    ///</summary>
    public string hidden_position { get; set; }

    ///<summary>
    ///AMM-1115※position動作の有無
    ///</summary>
    public bool ispos { get; set; }

    ///<summary>
    ///AMM-1116※透明度動作の有無
    ///</summary>
    public bool isalpha { get; set; }

    ///<summary>
    ///AMM-1117※scale動作の有無
    ///</summary>
    public bool isscale { get; set; }
    #endregion

    #region AMM-12※②情報表示演出に関する設定（詳細）
    ///<summary>
    ///AMM-1221※情報表示フォーマット ※指定変数は{0}=エネミー名,{1}=与ダメージ
    ///</summary>
    public string infomation_format { get; set; }

    ///<summary>
    ///AMM-1222※生成オブジェクト名
    ///</summary>
    public string infomation_label_name { get; set; }

    ///<summary>
    ///AMM-1223※1行辺りの横幅
    ///</summary>
    public int lineWidth { get; set; }

    ///<summary>
    ///AMM-1224※1行辺りの縦幅
    ///</summary>
    public int lineHeight { get; set; }

    ///<summary>
    ///AMM-1225※最大行数
    ///</summary>
    public int maxLineCount { get; set; }

    ///<summary>
    ///AMM-1226※プレイヤーHPゲージの生成位置
    ///</summary>
    public string player_health_gauge_offset { get; set; }

    ///<summary>
    ///AMM-1227※プレイヤーHPゲージの相対スケール
    ///</summary>
    public string player_health_gauge_scale { get; set; }

    ///<summary>
    ///AMM-1228※エネミーHPゲージの生成位置
    ///</summary>
    public string enemy_health_gauge_offset { get; set; }

    ///<summary>
    ///AMM-1229※エネミーHPゲージの相対スケール
    ///</summary>
    public string enemy_health_gauge_scale { get; set; }
    #endregion

    #region AMM-13※制限時間設定
    ///<summary>
    ///AMM-1331※文字演出・選択ボタン表示タイミング
    ///</summary>
    public int battle_time { get; set; }
    #endregion

    #region AMM-14※カーソル設定
    ///<summary>
    ///AMM-1441※情報表示管理スクリプトのオブジェクト名
    ///</summary>
    public string info_objectname { get; set; }

    ///<summary>
    ///AMM-1442※キャラクターTextureオブジェクト名
    ///</summary>
    public string character_texture_name { get; set; }

    ///<summary>
    ///AMM-1443※攻撃種別オブジェクトの生成位置
    ///</summary>
    public string cursol_offset { get; set; }

    ///<summary>
    ///AMM-1444※攻撃種別オブジェクト名
    ///</summary>
    public string cursol_name_information { get; set; }

    ///<summary>
    ///AMM-1445※Vertexオブジェクト名
    ///</summary>
    public string cursol_name_vertex { get; set; }
    #endregion

    #region AMM-15※ゲームスタートタイミング設定
    ///<summary>
    ///AMM-1551※情報表示終了チェック間隔
    ///</summary>
    public double tween_check_interval { get; set; }

    ///<summary>
    ///AMM-1552※移動時間
    ///</summary>
    public double tween_movetime { get; set; }

    ///<summary>
    ///AMM-1553※情報表示開始前待機時間
    ///</summary>
    public double tween_start_waittime { get; set; }

    ///<summary>
    ///AMM-1554※間隔時間
    ///</summary>
    public double tween_start_interval { get; set; }
    #endregion

    #region AMM-16※移動前のパラメータ

    ///<summary>
    ///AMM-1661※移動前の透明度
    ///</summary>
    public double tween_from_alpha { get; set; }

    ///<summary>
    ///AMM-1662※移動前の座標
    ///</summary>
    public string tween_from_position { get; set; }

    ///<summary>
    ///AMM-1663※移動前のスケール
    ///</summary>
    public string tween_from_scale { get; set; }

    #endregion

    #region AMM-17※移動用Tween変数
    ///<summary>
    ///AMM-1771※移動用Tween種別
    ///</summary>
    public string tween_type { get; set; }

    ///<summary>
    ///AMM-1772※スケール移動用Tween種別
    ///</summary>
    public string tween_type_scale { get; set; }
    #endregion

    #endregion

}
