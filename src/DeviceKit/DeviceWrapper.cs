namespace DeviceKit
{
	/// <summary>The input device as handed to IDeviceInputDelegate.OnInputPlayer.</summary>
	public class DeviceWrapper
	{
	}
}
