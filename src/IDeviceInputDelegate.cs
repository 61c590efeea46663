/// <summary>Receiver of the player's device input.</summary>
public interface IDeviceInputDelegate
{
	void OnInputPlayer(DeviceKit.DeviceWrapper dev);
}
