/*
 * Implements ISaveSerializer with XmlSerializer over in-memory UTF-8 streams, and file storage
 * that replaces a file's whole contents on each write. SaveGame uses it for both the payload and
 * the encryption envelope.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class SaveSerializerXML : ISaveSerializer
{
    #region ISaveSerializer implementation

    public byte[] Serialize<T>(T data) where T : class
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        XmlTextWriter xmlTextWriter = new XmlTextWriter(
            new MemoryStream(), System.Text.Encoding.UTF8);
        serializer.Serialize(xmlTextWriter, data);
        return (((MemoryStream)xmlTextWriter.BaseStream)).ToArray();
    }

    public T Deserialize<T>(byte[] encryptbytes) where T : class
    {
        var stream = new MemoryStream(encryptbytes);
        var xmlTextWriter = new XmlTextWriter(
             stream, System.Text.Encoding.UTF8);
        var settings = new XmlReaderSettings();
        // DTD processing is prohibited and no resolver is set, so input with a DTD fails instead
        // of loading outside content.
        settings.ProhibitDtd = true;
        settings.XmlResolver = null;
        return new XmlSerializer(typeof(T)).Deserialize(XmlReader.Create(stream, settings)) as T;
    }
    #endregion

    #region IFileByte implement
    public void createSaveData(string path, string _data)
    {
        FileInfo fi = new FileInfo(path);
        // The old file is deleted and its folder created if needed, so each write leaves only the
        // new text.
        if (fi.Exists) fi.Delete();
        if (!fi.Directory.Exists) fi.Directory.Create();

        using (StreamWriter sw = fi.CreateText())
        {
            sw.Write(_data);
            sw.Close();
        }
    }

    public string readSaveData(string path)
    {
        if (File.Exists(path))
        {
            StreamReader str = File.OpenText(path);
            string input = str.ReadToEnd();
            str.Close();
            return input;
        }
        // Null marks a missing file; SaveGame.Read treats it as no save.
        return null;
    }

    public void deleteSaveData(string path)
    {
        var info = new FileInfo(path);
        if (info.Exists) info.Delete();
    }
    #endregion
}
