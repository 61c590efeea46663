using UnityEngine;

/// <summary>
/// Creates the account of a new install on the server (LoadJsons_CreateAccount saves it), then
/// goes on to the login, which takes the account's tutorial progress over from the server.
/// </summary>
public class LLState_CreateAccount : LLState_Base<LoginCheck>
{
	public LLState_CreateAccount()
	{
	}

	/// <summary>Drops the account being created, so the next boot creates one again.</summary>
	public static void FuncReset()
	{
		Account.createTmp = null;
	}

	public override void Execute()
	{
		this.callback += () => {
			GameObject gobj = LocationEntityBase<LoginCheck>.getInstance().gameObject;
			LoadJsons_CreateAccount loader = gobj.AddComponent<LoadJsons_CreateAccount>();
			loader.onFinish = () => {
				LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
				Account.RequestRecoverTutorial();
				BackGroundFrame.additive_state = new LLState_LoginCheck();
			};
		};
		base.Execute();
	}
}
