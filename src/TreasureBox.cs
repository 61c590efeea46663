/// <summary>Treasure boxes of the quest being played, kept with the quest and handed to its result.</summary>
[System.Serializable]
public class TreasureBox
{
}
