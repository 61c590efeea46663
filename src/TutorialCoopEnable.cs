/*
 * Enabling this object while the lobby is in the quest-mode state starts the co-op tutorial at
 * STEP1; disabling it resets the step to NONE while TutorialSaveStep is below 1.
 */
using UnityEngine;

public class TutorialCoopEnable : MonoBehaviour
{
    private void OnEnable()
    {
        if (APEvent_Lobby_ChildBase.now_state == "LLState_Lobby_QuestMode")
        {
            QuestCoopTutorial.step = QuestCoopTutorial.CoopTutorial.STEP1;
        }
    }

    private void OnDisable()
    {
        if (QuestCoopTutorial.TutorialSaveStep < 1)
        {
            QuestCoopTutorial.step = QuestCoopTutorial.CoopTutorial.NONE;
        }
    }
}
