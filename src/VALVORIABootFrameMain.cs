using System.Collections;
using UnityEngine;

public class VALVORIABg : VALVORIADefault
{

	public VALVORIABg()
	{
	}

	/// <summary>
	/// Sets up background control once the background object exists.
	/// </summary>
	public override void PostAction()
	{
		base.PostAction();
		SystemBase<BackGroundManager>.Instance.ControlSetup();
	}
}

public class VALVORIABootFrameCoroutine_Copyright : VALVORIABootFrameCoroutine_Base
{

	public VALVORIABootFrameCoroutine_Copyright()
	{
	}

	/// <summary>
	/// Hides this frame and runs the next step once; clearing next keeps it from running a second
	/// time.
	/// </summary>
	protected override IEnumerator play()
	{
		this.current.SetActive(false);
		VALVORIABootFrameCoroutine_Base.next.Action();
		VALVORIABootFrameCoroutine_Base.next = null;
		yield break;
	}
}
