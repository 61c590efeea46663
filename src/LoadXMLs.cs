/// <summary>
/// Loader of the XML content (UriOfXml): UriOfXml lists no files, so it has nothing to load.
/// </summary>
public class LoadXMLs : LoadUri
{
}
