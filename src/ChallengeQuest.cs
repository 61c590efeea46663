/// <summary>Challenge quest data of the quest being played, kept with the quest and handed to its result.</summary>
[System.Serializable]
public class ChallengeQuest
{
}
