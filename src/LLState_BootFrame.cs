/// <summary>
/// Boot after the title tap: shows the boot screen, then logs in with the saved account, or
/// creates one on a new install (LLState_CreateAccount goes on to LLState_LoginCheck, which enters
/// the lobby).
/// </summary>
public class LLState_BootFrame : LLState_Base<BootFrame>
{
	public LLState_BootFrame()
	{
	}

	public override void Execute()
	{
		this.callback += () => {
			LocationEntityBase<BootFrame>.getInstance().OnLoaded += boot;
		};
		base.Execute();
	}

	void boot()
	{
		Debug.Log("LLState_BootFrame.boot  account? {0}", Account.isAccount);
		if (Account.isAccount) {
			BackGroundFrame.additive_state = new LLState_LoginCheck();
		} else {
			BackGroundFrame.additive_state = new LLState_CreateAccount();
		}
	}
}
