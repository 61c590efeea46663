/// <summary>
/// The set of VALVORIA decorator actions a build extends the loader with.
/// </summary>
[System.Serializable]
public class IActionsOfVALVORIA
{
}
