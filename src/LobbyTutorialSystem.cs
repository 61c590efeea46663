/*
 * Runs the lobby's scripted tutorials as a per-frame state machine driven by the shared
 * TutorialWindowController and TutorialFrameController singletons. Each frame, Update reads the
 * window controller's TutorialCategoryStep to pick a tutorial, then uses TutorialPartStep to
 * choose which page to show and how the step moves on. mIsWindowActive acts as a gate so only one
 * page opens at a time. The last page of a tutorial gets a close callback that records completion
 * through Account, returns the category to Idle and hides both controllers. Three static helpers
 * report whether the player owns a monster in the state a tutorial needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ロビー内チュートリアルコントローラー
/// </summary>
public class LobbyTutorialSystem : SystemBase<LobbyTutorialSystem>
{
	/// <summary>
	/// 命令実行中か
	/// </summary>
	public bool mIsWindowActive;

	/// <summary>
	/// 外部から参照するチュートリアルステップ番号
	/// </summary>
	public int mLocalTutorialStep;

	/// <summary>
	/// Cleared by every completion callback below; within this class it is only set true, on each
	/// non-final page of the all-story-end tutorial.
	/// </summary>
	public bool mIsPlayTutorial;

	/// <summary>
	/// 予約済み覚醒数
	/// </summary>
	public int mArousalReserve;

	/// <summary>
	/// Values compared against mLocalTutorialStep in the Strengthing branch of Update; the integer
	/// order matters because one check there uses the raw number 4, which is StrengthingFinish.
	/// </summary>
	public enum eStrengthingStep : int
	{
		Begin = 0,				//開始
		CharaSelect,			//キャラが選択された
		FailedCharaSelect,		//キャラ選択に失敗した
		ItemSelect,				//アイテムが選択された
		StrengthingFinish,		//強化が終了した
	}
	
	/// <summary>
	/// Values compared against mLocalTutorialStep in the Evolution branch of Update: CharaSelect is
	/// 1, FailedCharaSelect is 2, EvolutionFinish is 3 and CheckEvoInfo is 4.
	/// </summary>
	public enum eEvolutionStep : int
	{
		Begin = 0,				//開始
		CharaSelect,			//キャラが選択された
		FailedCharaSelect,		//キャラ選択に失敗した
		EvolutionFinish,		//進化が終了した
		CheckEvoInfo,			//進化情報確認
	}
	
	private void Start()
	{

	}

	/// <summary>
	/// Advances at most one page of the current tutorial per frame; the branches form an else-if
	/// chain, so only the branch matching TutorialCategoryStep acts, and a completed (read)
	/// tutorial is never replayed.
	/// </summary>
	private void Update()
	{
		// Every branch dereferences both singletons, including inside callbacks, so nothing runs
		// until both exist.
		if (TutorialWindowController.Instance != null
		    && TutorialFrameController.Instance != null)
		{
			// Common pattern for the first seven branches: while no window is open, the tutorial
			// is unread and the part step is within range, show the current page and add one to
			// the part step. For example, with MenuEnd, pages 1 to 11 open with no callback, while
			// page 12 gets the finishing callback and the step becomes 13, which fails the
			// step-at-most-12 check and stops the branch. These branches never set mIsWindowActive
			// themselves, and MenuEnd also waits for TutorialReady.
			if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.MenuEnd)
			{
				//メニュー終了レベルチュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.menu) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 12
					&& TutorialWindowController.Instance.TutorialReady == true)
				{
					// Reached only when the part step is exactly 12, because the enclosing check
					// already limits it to 12 or less.
					if (TutorialWindowController.Instance.TutorialPartStep >= 12)
					{
						// Runs when the last menu page is closed: it records menu completion,
						// sends a tracking event and then reloads the tutorial's play log before
						// leaving the tutorial.
						Action action = () =>
						{
							Account.FinishMenu(null);

							//パートナーチュートリアル終了時に送る
							Partytrack.sendEvent(41842);

							// Any loader already on the background frame object is destroyed so
							// that a fresh component is added for this run.
							LoadJsons_SetPlaylog loader = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_SetPlaylog>();
							if( loader != null )
							{
								GameObject.Destroy( loader );
							}
							loader = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<LoadJsons_SetPlaylog>();
							// Fills the new loader's key and value arrays with the menu tutorial's
							// progress entries through out parameters.
							PlayLog.getTutorialProgress( Define.eTutorialID.menu, out loader.playlog_keys, out loader.playlog_values );
							// Unlike the other endings, the return to Idle and the hiding of both
							// controllers wait for this loader's onFinish callback.
							loader.onFinish = delegate()
							{
								Dictionary<string, PlayLogSetting> settings = ISettingGetter<JsonData_PlayLogSetting, PlayLogSetting>.GetAll();
								// The setting keyed "0" is applied to the player log only when it
								// exists; if it is missing, the step is skipped and the tutorial
								// still ends.
								if( settings.ContainsKey( "0" ) )
								{
									Account.instance.PlayerLog.setUpdateParameter( settings["0"] );
								}
								
								TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
								TutorialWindowController.Instance.SetActive(false);
								TutorialFrameController.Instance.SetActive(false);
								mIsPlayTutorial = false;
							};
						};
						// The part step goes up right after the page opens, not when it closes, so
						// the step-at-most check fails on the next frame and this callback is
						// attached only once.
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
				}
			}
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.StoryEnd)
			{
				//ストーリー終了レベルチュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.story) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 4)
				{
					// For the story, hensei, pvp23 and pvp24 branches the final page is the upper
					// limit itself (4, 8, 3, 7), and the Account.FinishX call runs the Idle reset
					// and hiding in its own completion callback.
					if (TutorialWindowController.Instance.TutorialPartStep >= 4)
					{
						Action action = () =>
						{
							Account.FinishStory(()=>
                            {
								TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
								TutorialWindowController.Instance.SetActive(false);
								TutorialFrameController.Instance.SetActive(false);
								this.mIsPlayTutorial = false;
                            });
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
				}
			}
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.HenseiEnd)
			{
				//編成終了レベルチュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.hensei) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 8)
				{
					if (TutorialWindowController.Instance.TutorialPartStep >= 8)
					{
						Action action = () =>
						{
							Account.FinishHensei(()=>
                            {
								TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
								TutorialWindowController.Instance.SetActive(false);
								TutorialFrameController.Instance.SetActive(false);
								this.mIsPlayTutorial = false;
                            });
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
				}		
			}
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.ShopEnd)
			{
				//ショップ終了レベルチュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.shop) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 5)
				{
					// Equivalent to using at least 5 here, because the enclosing check already
					// caps the part step at 5; the gasha branch below does the same with 9.
					if (TutorialWindowController.Instance.TutorialPartStep == 5)
					{
						Action action = () =>
						{
							Account.FinishShop(()=>
                            {
								TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
								TutorialWindowController.Instance.SetActive(false);
								TutorialFrameController.Instance.SetActive(false);
								this.mIsPlayTutorial = false;
                            });
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
				}		
			}
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.GashaEnd)
			{
				//課金終了レベルチュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.gasha) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 9)
				{
					if (TutorialWindowController.Instance.TutorialPartStep == 9)
					{
						Action action = () =>
						{
							Account.FinishGasha(()=>
                            {
								TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
								TutorialWindowController.Instance.SetActive(false);
								TutorialFrameController.Instance.SetActive(false);
								this.mIsPlayTutorial = false;
                            });
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
				}		
			}	
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.Pvp23)
			{
				//友情チュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.pvp23) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 3)
				{
					if (TutorialWindowController.Instance.TutorialPartStep >= 3)
					{
						Action action = () =>
						{
							Account.FinishPvp23(()=>
                            {
								TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
								TutorialWindowController.Instance.SetActive(false);
								TutorialFrameController.Instance.SetActive(false);
								this.mIsPlayTutorial = false;
                            });
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
				}	
			}	
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.Pvp24)
			{
				//闘技場チュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.pvp24) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 7)
				{
					if (TutorialWindowController.Instance.TutorialPartStep >= 7)
					{
						Action action = () =>
						{
							Account.FinishPvp24(()=>
                            {
								TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
								TutorialWindowController.Instance.SetActive(false);
								TutorialFrameController.Instance.SetActive(false);
								this.mIsPlayTutorial = false;
                            });
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null);
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
				}	
			}
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.Strengthing)
			{
				//強化チュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.strengthing) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 11)
				{
					// The Strengthing branch differs: it passes an extra argument of 1 to
					// SetActive, sets mIsWindowActive to true whenever it opens a page, and at
					// pages 4 and 11 waits on mLocalTutorialStep instead of advancing by itself.
					if (TutorialWindowController.Instance.TutorialPartStep == 11)
					{
						// 4 is eStrengthingStep.StrengthingFinish; until that value is set, page
						// 11 shows nothing and the part step stays at 11.
						if (mLocalTutorialStep == 4)
						{
							Action action = () =>
							{
								TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
								TutorialWindowController.Instance.SetActive(false);
								TutorialFrameController.Instance.SetActive(false);

								// The read state is stored before mIsPlayTutorial is cleared, and
								// that field is cleared only in this callback, while the Idle
								// reset and hiding happen at once.
								Account.setState(Define.eTutorialID.strengthing, Define.eTutorialState.READED, ()=>
                                {
        							this.mIsPlayTutorial = false;
                                });
								
								mIsWindowActive = false;
							};
							TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action, 1);
						}
					}
					else if (TutorialWindowController.Instance.TutorialPartStep == 4)
					{
						// On a successful character select, page 4 is shown and the step jumps
						// straight to 6, so the failure page 5 is skipped.
						if (mLocalTutorialStep == (int)eStrengthingStep.CharaSelect)
						{
							TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null, 1);
							
							TutorialWindowController.Instance.TutorialPartStep = 6;
							mIsWindowActive = true;
						}
						else if (mLocalTutorialStep == (int)eStrengthingStep.FailedCharaSelect)
						{
							// On a failed select, the step is moved to 5 first so that the failure
							// page is the one displayed; because it is not increased afterwards,
							// once the window closes the default branch shows page 5 again and
							// moves it to 6.
							TutorialWindowController.Instance.TutorialPartStep = 5;
							TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null, 1);
							mIsWindowActive = true;
						}
					}
					else if (TutorialWindowController.Instance.TutorialPartStep == 3)
					{
						// Closing page 3 reopens the gate and hands control to the frame
						// controller, and page 4 then waits for the character-select result in
						// mLocalTutorialStep.
						Action action = () =>
						{
							mIsWindowActive = false;
							TutorialWindowController.Instance.SetActive(false);
							TutorialFrameController.Instance.SetActive(37, 0);	
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action, 1);
						mIsWindowActive = true;
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
					else
					{
						// Covers pages 0 to 2 and 5 to 10 of strengthening: show, block further
						// pages until the window clears the gate, then advance one step.
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null, 1);
						mIsWindowActive = true;
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
				}
			}
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.Evolution)
			{
				//進化チュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.evolution) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 11)
				{
					//チュートリアル進化で、進化したモンスターの情報を見たか。(見た時ステップ変移)
					if (TutorialWindowController.Instance.TutorialPartStep == 11)
					{
						// Page 11 finishes the evolution tutorial only once mLocalTutorialStep
						// reaches CheckEvoInfo (4); until then nothing is shown and the step stays
						// at 11.
						if (mLocalTutorialStep == (int)eEvolutionStep.CheckEvoInfo)
						{
							Action action = () =>
							{
								TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
								TutorialWindowController.Instance.SetActive(false);
								TutorialFrameController.Instance.SetActive(false);

								Account.setState(Define.eTutorialID.evolution, Define.eTutorialState.READED, ()=>
                                {
        							this.mIsPlayTutorial = false;
                                });
								
								mIsWindowActive = false;
							};
							TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action, 1);
							mIsWindowActive = true;
						}
					}
					else if (TutorialWindowController.Instance.TutorialPartStep == 10)
					{
						// Page 10 waits for EvolutionFinish (3). Its pages use the same layout as
						// strengthening, moved forward by two: select at 6, failure at 7, resume
						// at 8.
						if (mLocalTutorialStep == (int)eEvolutionStep.EvolutionFinish)
						{
							// Looks for a child named "Camera" under the window's grandparent
							// transform; a missing layer or camera is only logged, and the page is
							// still shown.
							Transform uiLayer = TutorialWindowController.Instance.transform.parent.parent;
							if (uiLayer != null)
							{
								Transform uiCamera = uiLayer.Find("Camera");
								if (uiCamera != null)
								{
									// The depth is raised to 101 while this page is open, and the
									// close callback below sets it to 99.
									uiCamera.GetComponent<Camera>().depth = 101;
								}
								else
								{
									Debug.LogError("TutorialWindowController : Camera not found");
								}
							}
							else
							{
								Debug.LogError("TutorialWindowController : UILayer not found");
							}
							
							// The lookup is repeated when the window closes, and the reset is
							// silently skipped if the layer or camera cannot be found.
							Action action = () =>
							{
								Transform layer = TutorialWindowController.Instance.transform.parent.parent;
								if (layer != null) {
									Transform camera = layer.FindChild ("Camera");
									if (camera != null) {
										camera.GetComponent<Camera> ().depth = 99;
									}
								}
							};
							TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action, 1);
							TutorialWindowController.Instance.TutorialPartStep += 1;
							mIsWindowActive = true;
						}	
					}
					else if (TutorialWindowController.Instance.TutorialPartStep == 6)
					{
						// A successful select shows page 6 and jumps to 8; a failed select moves
						// to 7 and shows that page instead, and the default branch later moves 7
						// on to 8.
						if (mLocalTutorialStep == (int)eEvolutionStep.CharaSelect)
						{
							TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null, 1);
							
							TutorialWindowController.Instance.TutorialPartStep = 8;
							mIsWindowActive = true;
						}
						else if (mLocalTutorialStep == (int)eEvolutionStep.FailedCharaSelect)
						{
							TutorialWindowController.Instance.TutorialPartStep = 7;
							TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null, 1);
							mIsWindowActive = true;
						}
					}
					else if (TutorialWindowController.Instance.TutorialPartStep == 5)
					{
						// Same hand-off as strengthening page 3: closing reopens the gate and
						// shows frame page 37, 0 so the player can pick a character.
						System.Action action = delegate()
						{
							mIsWindowActive = false;
							TutorialWindowController.Instance.SetActive( false );
							TutorialFrameController.Instance.SetActive(37, 0);
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action, 1);
						mIsWindowActive = true;
						TutorialWindowController.Instance.TutorialPartStep += 1;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null, 1);
						TutorialWindowController.Instance.TutorialPartStep += 1;
						mIsWindowActive = true;
					}
				}
			}
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.SubQuinqueEnd)
			{
				//サブクエスト５終了レベルチュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.subquinque) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 3)
				{
					// For the SubQuinque, Arousal and AllStoryEnd branches, the final page is the
					// upper limit (3, 2, 5), and its callback sets Idle, stores the read state,
					// reopens the gate and hides both controllers.
					if (TutorialWindowController.Instance.TutorialPartStep == 3)
					{
						Action action = () =>
						{
							TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
							
							// mIsPlayTutorial is cleared only after the state write reports
							// completion, while the gate and window reset happen right away.
							Account.setState(Define.eTutorialID.subquinque, Define.eTutorialState.READED, ()=>
                            {
    							this.mIsPlayTutorial = false;
                            });
							
							mIsWindowActive = false;
							TutorialWindowController.Instance.SetActive(false);
							TutorialFrameController.Instance.SetActive(false);
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action, 1);
						TutorialWindowController.Instance.TutorialPartStep += 1;
						mIsWindowActive = true;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null, 1);
						TutorialWindowController.Instance.TutorialPartStep += 1;
						mIsWindowActive = true;
					}
				}		
			}
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.ArousalEnd)
			{
				//クエスト覚醒終了レベルチュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.arousal) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 2)
				{
					if (TutorialWindowController.Instance.TutorialPartStep == 2)
					{
						Action action = () =>
						{
							TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
							
							Account.setState(Define.eTutorialID.arousal, Define.eTutorialState.READED, ()=>
                            {
    							this.mIsPlayTutorial = false;
                            });
							
							mIsWindowActive = false;
							TutorialWindowController.Instance.SetActive(false);
							TutorialFrameController.Instance.SetActive(false);
							
							// The reserved awakening count is reset to 0 only when this tutorial
							// completes.
							mArousalReserve = 0;
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action, 1);
						TutorialWindowController.Instance.TutorialPartStep += 1;
						mIsWindowActive = true;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null, 1);
						TutorialWindowController.Instance.TutorialPartStep += 1;
						mIsWindowActive = true;
					}
				}	
			}
			else if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.AllStoryEnd)
			{
				//クエスト全クリアレベルチュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.allstoryend) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 5)
				{
					// Because of the enclosing check, this fires only at page 5; pages 0 to 4 go
					// to the else branch.
					if (TutorialWindowController.Instance.TutorialPartStep >= 5)
					{
						Action action = () =>
						{
							TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
							
							Account.setState(Define.eTutorialID.allstoryend, Define.eTutorialState.READED, ()=>
                            {
    							this.mIsPlayTutorial = false;
                            });
							
							mIsWindowActive = false;
							TutorialWindowController.Instance.SetActive(false);
							TutorialFrameController.Instance.SetActive(false);
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action, 1);
						TutorialWindowController.Instance.TutorialPartStep += 1;
						mIsWindowActive = true;
					}
					else
					{
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null, 1);
						TutorialWindowController.Instance.TutorialPartStep ++;
						mIsWindowActive = true;
						// This is the only place in this class that sets mIsPlayTutorial to true,
						// and it happens on each non-final page of this tutorial.
						mIsPlayTutorial = true;
					}
				}	
			}
				
			// MenuStart is checked in a separate if after the else-if chain, so it runs only when
			// none of the categories above matched. Like MenuEnd, it needs TutorialReady and
			// leaves mIsWindowActive for others to set, except through the page 4 callback.
			if (TutorialWindowController.Instance.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.MenuStart)
			{
				//メニュー冒頭チュートリアル
				if (mIsWindowActive == false
				    && Account.isReaded(Define.eTutorialID.menu) == false
				    && TutorialWindowController.Instance.TutorialPartStep <= 6
					&& TutorialWindowController.Instance.TutorialReady == true)
				{
					// Page 6 is the last menu-start page; when its window closes, the callback
					// moves the lobby to the home state and switches the category to MenuEnd at
					// part step 1, where the MenuEnd branch above continues.
					if (TutorialWindowController.Instance.TutorialPartStep == 6)
					{
						Action action = () =>
						{
							NaviCharacterController.CharaLoadCancel = false;													 						
							APEvent_Lobby_ChildBase.changeState( typeof(LLState_Lobby_Home) );
							APEvent_Lobby_Home.callInformationWindow( typeof(LLState_Lobby_Home) );

							TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.MenuEnd;
							TutorialWindowController.Instance.TutorialPartStep = 1;
							this.mIsPlayTutorial = false;
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action);
						// The category is set to Idle at once so that no branch runs again before
						// the callback sets MenuEnd; FinishQuinque and AddTutorialStep run now,
						// not when the window closes.
						TutorialWindowController.Instance.TutorialCategoryStep = (int)TutorialWindowController.eStepCategoryTutorial.Idle;
						Account.FinishQuinque();
						
						Account.AddTutorialStep();
					}
					else if (TutorialWindowController.Instance.TutorialPartStep == 4)
					{
						// Closing page 4 moves the step to 5, clears TutorialReady and shows frame
						// page 1, 0, so this branch stays idle until TutorialReady is set true
						// again.
						Action action = () =>
						{
							Debug.Log("Event_TutorialFrame_Part35 : Call -----------------------------");
							LobbyTutorialSystem.Instance.mIsWindowActive = false;
							TutorialWindowController.Instance.TutorialPartStep = 5;
							TutorialWindowController.Instance.TutorialReady = false;
							TutorialWindowController.Instance.SetActive(false);
							TutorialFrameController.Instance.SetActive(1, 0);
						};
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, action);
					}
					else
					{
						// Pages other than 4 and 6 are shown without a callback and without moving
						// the part step, so they show again each frame until something else
						// changes the step, the gate or TutorialReady.
						TutorialWindowController.Instance.SetActive(TutorialWindowController.Instance.TutorialCategoryStep, TutorialWindowController.Instance.TutorialPartStep, null);
					}
				}
				return;
			}	
			
		}
	}

	
	/// <summary>
	/// 強化チュートリアルが終了しているか
	/// </summary>
	/// <returns></returns>
	public static bool isCheckStrengthingTutorial()
	{
		// Returns true when the player owns at least one monster with training data below level
		// 15, and false when there is none or the list is empty; for example, a level 14 monster
		// gives true and a level 15 monster gives false.
		IEnumerable<MonsterJoin> joinList = MonsterManager.JoinOfHaving().Where(c => c.trn != null && c.trn.level < 15 );
		
		if (joinList.Count() > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// サブクエストチュートリアルが終了しているか
	/// </summary>
	/// <returns></returns>
	public static bool isCheckSubQuinqueTutorial()
	{
		// All three training conditions must match on the same monster: exactly level 30, exactly
		// limitbreakCount 2 and chara_race 2 on its master data. Monsters with no training data
		// are skipped.
		IEnumerable<MonsterJoin> joinList = MonsterManager.JoinOfHaving().Where(c => c.trn != null && c.trn.level == 30 && c.mst.chara_race == 2 && c.trn.limitbreakCount == 2);
		
		if (joinList.Count() > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 進化チュートリアルが終了しているか
	/// </summary>
	/// <returns></returns>
	public static bool isCheckEvolutionTutorial()
	{
		// Returns true only when some owned monster is exactly level 15 with limitbreakCount 0; a
		// level 15 monster with one limit break does not count.
		IEnumerable<MonsterJoin> joinList = MonsterManager.JoinOfHaving().Where(c => c.trn != null && c.trn.level == 15 && c.trn.limitbreakCount == 0);
		
		if (joinList.Count() > 0)
		{
			return true;
		}
		return false;
	}
}
