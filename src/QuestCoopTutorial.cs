/// <summary>
/// Progress of the coop quest tutorial: the step shown now, and the step saved on the device.
/// </summary>
public class QuestCoopTutorial
{
	public enum CoopTutorial
	{
		NONE = 0,
		STEP1,
		STEP2,
		STEP3,
		STEP4,
		STEP5,
		STEP6,
	}

	/// <summary>Saved progress of the coop tutorial; step 6 is its end.</summary>
	public class CoopTutorialLog : ISavedata
	{
		public int isTutorialStep { get; set; }
		/// <summary>True when the tutorial's exchange is disabled (taken-over account).</summary>
		public bool isTutorialGuest { get; set; }
	}

	public static CoopTutorial step = CoopTutorial.NONE;

	/// <summary>The saved step, 0 when nothing is saved.</summary>
	public static int TutorialSaveStep
	{
		get
		{
			var log = LocationDefault<BackGroundFrame>.getSaveInstance().Read<CoopTutorialLog>();
			return (log != null) ? log.isTutorialStep : 0;
		}
	}
}
