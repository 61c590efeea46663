/*
 * A battle screen location that holds the turn, telop and stage interfaces plus a whitelist of
 * asset bundles to keep in memory. The constructor fills the whitelist with three default bundles,
 * and UnloadAssets hands it to AssetBundleDLFromXML.UnloadWhitelisit. LoadNewWave advances the
 * step loader and then fires the given action after the given delay.
 */
using System.Collections.Generic;
using System;

public class QuestMainMenu : LocationDefault<QuestMainMenu>
{
	
	private IBattleTurnController controller_turn;
	private IActionTelop controller_telop;
	
	public IBattleStageParams stage;

	/// <summary>
	/// メモリに残したいアセットバンドルのリスト。
	/// このリストには、絶対呼び出される事がないと言い切れるアセットバンドルを指定しないこと。
	/// </summary>
	public List<string> assetbundle_dontUnload_whitelist;

	/// <summary>
	/// Alwayses the callback loaded list.
	/// </summary>
	public QuestMainMenu() : base()
	{
		List<string> list = new List<string>();

		list.Add( "Effect_Default" );
		list.Add( "SE_Default" );
		list.Add( "Quest_Default" );

		this.assetbundle_dontUnload_whitelist = list;
	}

	public void UnloadAssets()
	{
		// ToArray passes a copy, so a later Add does not change a call already made.
		AssetBundleDLFromXML.UnloadWhitelisit( assetbundle_dontUnload_whitelist.ToArray(), false, false );
	}
		
	public override void AutoComponentPostAction (){
		Action action = () => {
			Debug.Log( "[delegete] AwakeScene step2...{0}", this.name );
		}; 
		
		// The action is queued rather than run now, and it only logs.
		QueboxCollection.Que_isLoading.Add( new QueEntity_Default( action ) );
		
		base.AutoComponentPostAction ();
	}
	
	
	//	監視してるとこからバトル開始の知らせあったら動かす
	public void changeBattleTurning(Action action)
	{		
		Debug.Log( "call! ...changeBattleTurning" );
	}
	
	public static void ScreenAlpha( float set )
	{
	}
	
	/// <summary>
	/// 次のウェーブに処理が移る前の、ウェーブ間のインターバルを待つ.
	/// ロード画面にしたいわけでは無いです。何も表示しないフレーム表示を元に戻した方がいい思います..
	/// </summary>
	public void LoadNewWave( Action action, float time )
	{
		//セッションチェック開始
		StepLoaderController.instance.Next();

		// Each call adds a fresh Timer component, so overlapping waits each get their own timer.
		base.gameObject.AddComponent<Timer>().WaitForCallback( time,action );
		
	}
}
