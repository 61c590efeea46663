public class ABSettingSaveJsonData : SaveJsonData
{
    public ABSettingSaveJsonData() { }
}

public class ABSettingFormat
{
    public ABSettingFormat() { }

    public string name { get; set; }
    public int version { get; set; }
    public uint crc { get; set;}
    public uint contents_crc { get; set;}

    /// <summary>
    /// Copies the bundle's identifying fields so they can be saved; returns itself for chaining.
    /// </summary>
    public ABSettingFormat Set(ABundleHundler s)
    {
        name = s.name;
        version = s.version;
        crc = s.crc;
        contents_crc = s.contents_crc;
        return this;
    }
}
