/// <summary>
/// One queued piece of work of a Quebox.
/// </summary>
public interface IQueEntity
{
	void Execute();
}
