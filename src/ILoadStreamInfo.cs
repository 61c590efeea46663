/// <summary>
/// What a failed load hands its recover action: the loader it came from and the error code.
/// </summary>
public class ILoadStreamInfo
{
	public class ErrorInfo
	{
		public string code;
	}

	public ILoadStreamUser From;
	public ErrorInfo errorInfo;
}
