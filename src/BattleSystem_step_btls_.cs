public partial class BattleSystem :SystemBase<BattleSystem>
{
	/*!
	 * @brief	バトルゲームシステム 画面遷移関連
	 */
	private void MoveGameStep()
	{
		// オーダー処理
		if ( mGameStepOrder >= 0 )
		{
			// 今回のオーダーを設定.
			mGameStep	= mGameStepOrder;
			// 状態変更命令クリア.
			mGameStepOrder = eGSTEP.UNKNOWN;
			// 経過時間クリア.
			mGameStepTime = 0.0f;
			// 各ステップ遷移時に初回だけ行うイニシャライザ.
			InitGameStep();
		}

		/*========================*/
		// 毎フレーム起動イベント.
		/*========================*/
		switch( mGameStep )
		{
		// The switch runs every frame after any pending order has been applied, so on a transition
		// frame the new step's handler runs straight after InitGameStep.
		case eGSTEP.SETUP			: GstepSetup();				break;		// 戦闘処理セットアップ.
		case eGSTEP.APPEAR_BOSS		: GstepAppearBoss();		break;		// BOSS登場演出
		case eGSTEP.READY			: GstepReady();				break;		// 決められている時間まで待機.
		
		case eGSTEP.WAVE_CUTIN		: GstepWaveCutin();			break;		// ウェーブ毎のカットイン.
		case eGSTEP.ROULETTE24		: GstepRoulette();			break;		// ルーレット
		case eGSTEP.INIT			: GstepInit();				break;		// 戦闘初期化.
		case eGSTEP.MAIN			: GstepMain();				break;		// メインループ.
		case eGSTEP.CLEAR			: GstepClear();				break;		// 戦闘終了.
		case eGSTEP.CLEAR_TAP_WAIT	: GstepClearTapWait();		break;		// 戦闘終了後タップ待機.
		case eGSTEP.STAGE_CLEAR		: GstepStageClear();		break;		// クエストクリア
		// STAGE_CLEAR, STAGE_CLEAR_DEMO_WAIT and STAGE_CLEAR_DEMO_NEXT share one handler that
		// takes no arguments, so only mGameStep as read inside it can tell them apart.
		case eGSTEP.STAGE_CLEAR_DEMO_WAIT : GstepStageClear();	break;		// クエストクリアデモ待ち
		case eGSTEP.STAGE_CLEAR_DEMO_NEXT : GstepStageClear();	break;		// クエストクリアデモ終了待ち
		case eGSTEP.STAGE_CLEAR_TAP_WAIT : GstepStageClearTapWait();break;	// クエストクリア結果表示タップ待機
		case eGSTEP.STAGE_CLEAR_GET_WAIT : GstepStageClearGetWait();break;	// クエストクリア入手待ち

		case eGSTEP.ALL_REVIVE		: GstepAllRevive();			break;		// 全蘇生
		case eGSTEP.TURN_UPDATE		: GstepTurnUpdate();		break;
		case eGSTEP.CONTINUE_END	: GstepContinueEnd();		break;		// バトル中断終了.
		case eGSTEP.NEXT_BLOCK		: GstepNextBlock();			break;		// 次のフィールドへ.
		case eGSTEP.FAILED			: GstepFailed();			break;		// クエスト失敗
		case eGSTEP.CONTINUE_WAIT	: GstepContinueWait();		break;		// コンティニュー待ち.
		case eGSTEP.RETIRE			: GstepRetire();			break;		// クエストリタイア
		case eGSTEP.RESULT			: GstepResult();			break;		// リザルト表示.
		case eGSTEP.EXIT			: GstepExit();				break;		// クエスト終了
		case eGSTEP.END				: GstepEnd();				break;		// クエスト終了
		case eGSTEP.RETURN_TITLE	: GstepReturnTitle();		break;		// タイトル画面に戻る
		// A step with no case above reaches this branch, only logs, and stays unchanged.
		default: Debug.LogError ( "MoveGameStep : Unknown Step {0}", mGameStep ); break;
		}

		// 経過時間加算.
		if ( mGameStep != eGSTEP.UNKNOWN )
		{
			// Since the counter is reset to zero whenever an order is applied, it holds the
			// seconds spent in the current step.
			mGameStepTime += UnityEngine.Time.deltaTime;
			// The counter is capped at this value, so it never grows past it however long a step
			// lasts.
			if ( mGameStepTime > 3.4028235e+37f ) mGameStepTime = 3.4028235e+37f;
		}
	}

}
