/*
 * Shows the boss enemy that a PvP24 quest result has reached. SetParam fills the labels and the
 * card from a Pvp24QuestEndResult, and updateControll refreshes the ranking deadline countdown
 * every frame. The OK button reloads the owner profile and waits on a queue until it has loaded.
 * It then asks the Pvp24QuestResultRoot set through SetReceiver either for the stamina recovery
 * window or to start the boss quest. The back button opens a yes/no confirmation dialog. The mStep
 * field lets only one button press through per shown result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pvp24EnemyPlayMenu : UIControllBase
{
    /// <summary>
    /// Added as a component in awakeControll, and only when a child named UI_parts_card exists;
    /// SetParam assumes it was created.
    /// </summary>
    private UICardControll UI_parts_card;
    private UILabel name_text;
    private UILabel attack_type_text;
    private UILabel quinque_text;
    private UILabel Percent1;
    private UILabel title_Label;
    private UIButton ok_btn;
    private UILabel bp_label;
    private UIButton back_btn;
    private UILabel ranking_deadline_time;
    private UILabel rank_point_num;

    /// <summary>
    /// Every request to the root is null-checked, so without a receiver a button press only plays
    /// its sound and changes mStep.
    /// </summary>
    private Pvp24QuestResultRoot pvp24QuestResultRoot;
    private Pvp24QuestEndResult _pvp24QuestEndResult = null;

    private enum eStep
    {
        Running,
        Ok,
        Back,
    }

    /// <summary>
    /// Leaves Running on the first OK or back press, and from then on both button handlers return
    /// at once.
    /// </summary>
    private eStep mStep = eStep.Running;

    public void SetReceiver(Pvp24QuestResultRoot root)
    {
        pvp24QuestResultRoot = root;
    }

    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
    }

    public void SetParam(Pvp24QuestEndResult data)
    {
        // Resetting here re-enables the buttons for a new result, since OnOkButton never sets
        // the step back and OnBackButton does so only when the cancel is declined.
        mStep = eStep.Running;
        _pvp24QuestEndResult = data;

        if (_pvp24QuestEndResult != null)
        {
            // The ranking points are shown with a P suffix, so 1200 is displayed as "1200P".
            Percent1.text = $"{_pvp24QuestEndResult.arrivalBossRankingPoint}P";

            if (_pvp24QuestEndResult.arrivalBossEnemySetting != null)
            {
                {
                    // モンスターカード
                    MstMonster mstMonster = MstMonsterGetter.GetMstMonster(_pvp24QuestEndResult.arrivalBossEnemySetting.inventoryId);
                    if (mstMonster != null)
                    {
                        name_text.text = mstMonster.name;
                        // This attack type is overwritten a few lines below when the weapon is
                        // found, so the weapon's attack type wins whenever both exist.
                        attack_type_text.text = UtilityGame.GetAttacktypeText(mstMonster.atktype);

                        // The card gets the master monster record plus a TrnMonster built from the
                        // enemy setting, holding the inventory id both as the string mstId and as
                        // a parsed int.
                        UI_parts_card.monsterJoin = new MonsterJoin()
                        {
                            mst = mstMonster,
                            trn = new TrnMonster()
                            {
                                limitbreakCount = _pvp24QuestEndResult.arrivalBossEnemySetting.enemyLimitbreakCount,
                                mstId = _pvp24QuestEndResult.arrivalBossEnemySetting.inventoryId,
                                inventoryId = int.Parse(_pvp24QuestEndResult.arrivalBossEnemySetting.inventoryId),
                            }
                        };
                        UI_parts_card.LabelParam = UICardControll.LabelParamEnum.None;
                    }
                }

                {
                    // クインケカード
                    WeaponData weaponData = WeaponDataGetter.GetWeaponData(_pvp24QuestEndResult.arrivalBossEnemySetting.weaponMstId);
                    if (weaponData != null)
                    {
                        quinque_text.text = weaponData.name;
                        attack_type_text.text = UtilityGame.GetAttacktypeText(weaponData.atktype);
                    }
                    else
                    {
                        // Fallback label when no weapon matches weaponMstId.
                        quinque_text.text = "なし";
                    }
                }
            }

            // This label alone is null-checked, so a layout without rank_point_num still works.
            if (rank_point_num != null)
            {
                rank_point_num.text = $"{_pvp24QuestEndResult.monthlyRankingPointAfter}P";
            }
        }

        // When data is null, UpdateDeadlineTime returns without touching the label.
        UpdateDeadlineTime();
    }

    void OnOkButton()
    {
        if (mStep != eStep.Running)
            return;

        mStep = eStep.Ok;

        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        // Clearing the loaded flag before the polling load starts makes the isLoaded condition
        // below wait for fresh profile data rather than pass on stale data.
        ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance().setLoaded(false);
        LoadStreamPolling.Create(ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile);

        // Runs only after the load completes. It stores the first profile in the dictionary on the
        // quest check telegram and then branches on its PvP stamina.
        System.Action action = () => {
            Dictionary<string, UserProfile> profiles = ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance().GetAll<UserProfile>();
            SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile = (profiles != null && profiles.Count() > 0) ? profiles.First().Value : null;

            // Stamina below Define._pvp_stamina_needed_to_pvp24 goes to the recovery window, and
            // equal or higher starts the boss quest.
            if (SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile.pvpStamina < Define._pvp_stamina_needed_to_pvp24)
            {
                // スタミナ不足
                if (pvp24QuestResultRoot != null)
                {
                    pvp24QuestResultRoot.ReqPvpStaminaRecoveryWindow();
                }
            }
            else
            {
                // ボスクエスト開始
                if(pvp24QuestResultRoot != null)
                {
                    pvp24QuestResultRoot.ReqStartBossQuest();
                }
            }
        };

        // The queued entry polls the lambda and runs the action once the profile loader reports
        // that it has loaded.
        QueboxCollection.createQueboxAndAddQue(
            "load wait",
            () =>
            {
                return ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance().isLoaded();
            },
            action);
    }

    void OnBackButton()
    {
        if (mStep != eStep.Running)
            return;

        mStep = eStep.Back;

        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

        // The message is one comma-separated string. Parts 0 and 1 go to the dialog text, part 2
        // labels yes and part 3 labels no.
        var text = Messages.get(LocationEntityBase<Pvp24Result>.getInstance().transform, "BattleCancel.ConfirmationDialog");
        // When no message is found, no dialog opens and mStep stays Back, so both buttons are
        // ignored until SetParam runs again.
        if (text != null)
        {
            var textArray = text.Split(',');
            var yesNo = new Dictionary<DialogController.selector, DialogController.Customize>
            {
                {
                    DialogController.selector.yes,
                    new DialogController.Customize()
                    {
                        text = textArray[2],
                        action = () =>
                        {
                            if (pvp24QuestResultRoot != null)
                            {
                                pvp24QuestResultRoot.ReqFriendRequestWindow();
                            }

                            // Yes leaves mStep at Back, so this menu takes no further presses
                            // after moving to the friend request window.
                            DialogController.setActive(false);
                        }
                    }
                },
                {
                    DialogController.selector.no,
                    new DialogController.Customize()
                    {
                        text = textArray[3],
                        action = () =>
                        {
                            // Choosing no closes the dialog and returns mStep to Running so the
                            // buttons respond again.
                            mStep = eStep.Running;
                            DialogController.setActive(false);
                        }
                    }
                },
            };
            DialogController.setActive(new string[2] { textArray[0], textArray[1] }, yesNo);
        }
    }

    /// <summary>
    /// Converts the result's rankingDeadlineDate into remaining-time text.
    /// </summary>
    private void UpdateDeadlineTime()
    {
        if (_pvp24QuestEndResult != null)
        {
            MyDateTime deadlineDate = _pvp24QuestEndResult.rankingDeadlineDate;
            ranking_deadline_time.text = UtilityGame.RemainingTimeText(deadlineDate);
        }
    }

    /// <summary>
    /// Binds widgets by child name. Buttons are wired with AddEventTrigger using method names as
    /// strings, so renaming OnOkButton or OnBackButton breaks the binding without a compile error.
    /// </summary>
    protected override void awakeControll()
    {
        var tra_UI_parts_card = findTransform("UI_parts_card");
        if (tra_UI_parts_card != null)
        {
            UI_parts_card = tra_UI_parts_card.gameObject.AddComponent<UICardControll>();
            UI_parts_card.LabelParam = UICardControll.LabelParamEnum.None;
        }

        name_text = getWidget<UILabel>("name_text");
        attack_type_text = getWidget<UILabel>("attack_type_text");
        quinque_text = getWidget<UILabel>("quinque_text");
        Percent1 = getWidget<UILabel>("Percent1");
        title_Label = getWidget<UILabel>("title_Label");
        ok_btn = getWidgetContainer<UIButton>("ok_btn");
        if (ok_btn != null)
        {
            AddEventTrigger(ok_btn.gameObject, this, "OnOkButton", "onClick");
        }
        bp_label = getWidget<UILabel>("bp_label");
        back_btn = getWidgetContainer<UIButton>("back_btn");
        if (back_btn != null)
        {
            AddEventTrigger(back_btn.gameObject, this, "OnBackButton", "onClick");
        }
        ranking_deadline_time = getWidget<UILabel>("ranking_deadline_time");
        rank_point_num = getWidget<UILabel>("rank_point_num");
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
        // Called every frame so the remaining time keeps counting down while the menu is shown.
        UpdateDeadlineTime();
    }

    protected override void destroyControll()
    {
    }
}
