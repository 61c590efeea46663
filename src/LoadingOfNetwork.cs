/// <summary>
/// Loading indicator shown over the screen while a network call runs (LLState_LoadingOfNetwork);
/// loader is the call it waits for, null while none.
/// </summary>
public class LoadingOfNetwork : LocationDefault<LoadingOfNetwork>
{
	public ILoadStreamUser loader;
}
