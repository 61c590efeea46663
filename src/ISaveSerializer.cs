/// <summary>
/// Turns save data into bytes and back, and reads, writes and deletes the save files.
/// </summary>
public interface ISaveSerializer
{
	byte[] Serialize<T>(T data) where T : class;
	T Deserialize<T>(byte[] encryptbytes) where T : class;
	void createSaveData(string path, string data);
	string readSaveData(string path);
	void deleteSaveData(string path);
}
