/// <summary>A row of the audio clip settings table.</summary>
[System.Serializable]
public class AudioClipsetting : ISetting
{
}
