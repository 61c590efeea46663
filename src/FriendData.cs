/// <summary>Base of a player shown in a friend or helper list (QuestCooper): a row of the list APIs.</summary>
[System.Serializable]
public class FriendData : ISetting
{
}
