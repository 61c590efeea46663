/// <summary>
/// Local notification of full stamina (AP) and full battle points (BP). A quest start cancels the
/// pending ones; maxLifeTime/maxLifeTimeBP hold the seconds until full, -1 or 0 forcing an update.
/// </summary>
public class LocalPush
{
	public static bool CancelStaminaPushNotify = false;
	public static bool CancelStaminaPushNotifyBP = false;
	public static int maxLifeTime = -1;
	public static int maxLifeTimeBP = -1;
}
