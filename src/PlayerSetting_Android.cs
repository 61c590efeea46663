using UnityEngine;

/// <summary>
/// Player settings applied at boot: the frame rate of LoaderSetting.
/// </summary>
public class PlayerSetting_Android
{
	public PlayerSetting_Android()
	{
	}

	public void execute()
	{
		Application.targetFrameRate = LoaderSetting.instance.targetFrameRate;
	}

	public override string ToString()
	{
		return string.Format("targetFrameRate={0}", LoaderSetting.instance.targetFrameRate);
	}
}
