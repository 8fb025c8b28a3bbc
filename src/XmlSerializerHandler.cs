/*
 * Static helpers that turn objects of type T into XML and back with XmlSerializer, working on text
 * writers, streams, files or strings. Serializer failures come back as false or null instead of
 * exceptions, and a missing file on load returns null. The file and string overloads open a reader
 * or writer and pass it to the TextWriter and TextReader versions.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

// Xml 직렬화/역직렬화
public class XmlSerializerHandler<T> where T : class
{
    // 객체를 Xml로 쓰기
    public static bool SaveToXML(TextWriter writer, T data)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(writer, data);
        }
        catch
        {
            return false;
        }
        return true;
    }

    // 객체를 Xml로 저장
    public static bool SaveToXML(string filename, T data, Encoding encoding)
    {
        // append is false, so an existing file is overwritten; errors while opening the file are
        // not caught here and still throw.
        using (StreamWriter writer = new StreamWriter(filename, false, encoding))
        {
            return SaveToXML(writer, data);
        }
    }

    // Xml에서 읽기
    public static T LoadFromXML(Stream stream)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // The cast with as returns null when the result is not a T, in the same way a caught
            // error does.
            return serializer.Deserialize(stream) as T;
        }
        catch
        {
            return null;
        }
    }

    // Xml에서 읽기
    public static T LoadFromXML(TextReader reader)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return serializer.Deserialize(reader) as T;
        }
        catch
        {
            return null;
        }
    }

    // Xml에서 객체 읽기
    public static T LoadFromXML(string filename, Encoding encoding)
    {
        if (!File.Exists(filename))
        {
            return null;
        }
        using (StreamReader reader = new StreamReader(filename, encoding))
        {
            return LoadFromXML(reader);
        }
    }

    // 객체를 문자열로
    public static string SaveToString(T data)
    {
        // StringWriter collects the XML in memory; it reports UTF-16, so the declaration written
        // into the string names that encoding.
        TextWriter writer = new StringWriter();

        // 저장..
        if (!SaveToXML(writer, data))
            return null;

        // 값 반환
        return writer.ToString();
    }

    // 문자열에서 객체로
    public static T LoadFromString(string text)
    {
        // This catch covers only the creation of the StringReader, as with a null text, because
        // parse errors already return null inside LoadFromXML.
        try
        {
            using (TextReader reader = new StringReader(text))
            {
                return LoadFromXML(reader);
            }
        }
        catch
        {
            return null;
        }
    }
}
