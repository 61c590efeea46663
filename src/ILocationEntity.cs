/// <summary>
/// A loaded location as the waits see it: it tells when its content has finished loading.
/// </summary>
public interface ILocationEntity
{
	bool isProgressFinish { get; }
}
