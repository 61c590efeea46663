/*
 * Abstract holder of the key enum, constructible only by subclasses through its protected
 * constructor.
 */
using System;
using System.Xml.Serialization;

using Uri = System.Collections.Generic.Dictionary<string, UriElement>;

public abstract class UriOfBase
{

    protected UriOfBase() {}

    public enum key
    {
        elements,
        position,
        rotation,
        scale,
        name,
        basedir,

        decorat,
    };
}
