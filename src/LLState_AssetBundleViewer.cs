/// <summary>
/// Back-button handling for the asset bundle viewer: it queues the boot frame as the next state.
/// </summary>
public class LLState_AssetBundleViewer : LLState_Base<AssetBundleViewer>
{
	public override void OnBackButton ()
	{
		BackGroundFrame.next_state = new LLState_BootFrame();
	}
}
