/// <summary>
/// Loader of the scene content (UriOfScene): the scene here is built by the start program, so it
/// has nothing to load.
/// </summary>
public class LoadScenes : LoadUri
{
}
