// The engine's stand-in (UnityEngine): a plain replacement that lets the game's scripts run headless.
namespace UnityEngine
{
	public class Object
	{
	}
}
