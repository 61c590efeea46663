/// <summary>Values of the master tables' flag columns (0 off, 1 on).</summary>
public class DataMng
{
	public enum BOOL
	{
		OFF = 0,
		ON = 1,
	}
}
