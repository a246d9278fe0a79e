/*
 * Turns an object of type T into an XML string and back with XmlSerializer; Deserialize expects
 * text in the shape that Serialize writes for the same T.
 */
using System.IO;
using System.Xml.Serialization;

public static class Helper
{
    public static string Serialize<T>(T toSerialize)
    {
        XmlSerializer xml = new XmlSerializer(typeof(T));
        StringWriter writer = new StringWriter();
        xml.Serialize(writer, toSerialize);
        return writer.ToString();
    }

    public static T Deserialize<T>(string toDeserialize)
    {
        XmlSerializer xml = new XmlSerializer(typeof(T));
        StringReader reader = new StringReader(toDeserialize);
        return (T)xml.Deserialize(reader);
    }
}
