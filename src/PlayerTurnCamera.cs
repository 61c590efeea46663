/// <summary>Camera of the player's turn start; the waits are the times its moves up take.</summary>
public class PlayerTurnCamera : CameraBase
{
	public static readonly float PlayerUpWait = 0.5f;
	public static readonly float PlayerUpWait2 = 1.0f;
}
