/// <summary>Progress bits the character animations set in AppCharacter.mPrgF (bits of ChrDefine.PRGF).</summary>
public static class ChrMotionProgress
{
	/// <summary>A damage motion is running (the next action waits for it).</summary>
	public const uint DELAY_REQUEST = ChrDefine.PRGF.DMGFRM;
	/// <summary>The character is being moved by a body hit, which a stop does not cancel.</summary>
	public const uint IMPULSE = ChrDefine.PRGF.BODY;
}
