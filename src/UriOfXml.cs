/*
 * Xmlset pairs a path and node; uris returns a new empty dictionary on every access.
 */
using System.Xml.Serialization;

public class Xmlset
{
    public string path;
    public string node;
}

public class UriOfXml {

    public static System.Collections.Generic.Dictionary<string, Xmlset> uris { get { return new System.Collections.Generic.Dictionary<string, Xmlset>(); } }
}
