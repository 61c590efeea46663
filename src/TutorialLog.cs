/// <summary>
/// The saved tutorial progress of the account: the step reached, which parts are done, and the
/// instant account / data recovery flags.
/// </summary>
[System.Serializable]
public class TutorialLog : ISavedata
{
	public TutorialLog()
	{
	}

	public int Step { get; set; }
	public int lastId { get; set; }
	public int DecideCharID { get; set; }
	public string userUidD12 { get; set; }

	public bool isFinish { get; set; }
	public bool isMenu { get; set; }
	public bool isStory { get; set; }
	public bool isHensei { get; set; }
	public bool isShop { get; set; }
	public bool isGasha { get; set; }
	public bool isPvp23 { get; set; }
	public bool isPvp24 { get; set; }
	public bool isQuinque { get; set; }

	/// <summary>An account being made on the spot (not yet kept).</summary>
	public bool instant { get; set; }
	public bool DataRecovery { get; set; }
	public bool login_in_awhile { get; set; }
}
