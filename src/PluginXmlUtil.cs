/*
 * Wraps XmlSerializer to turn XML text or a stream into an object of a given type, and to turn an
 * object back into XML text.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class PluginXmlUtil
{

	public static object Deserialize(Type type,string xml)
	{   
		using (StringReader sr = new StringReader(xml))
		{   
			XmlSerializer xmldes=new XmlSerializer(type);
			XmlReaderSettings settings = new XmlReaderSettings();
			// With no resolver, external resources the XML refers to are not fetched.
			settings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(sr, settings))
			{
				return xmldes.Deserialize(reader);
			}
		}

	}
	
	/// <summary>
	/// The reader here is not disposed, so the caller keeps ownership of the stream.
	/// </summary>
	public static object Deserialize(Type type,Stream stream)
	{   
		XmlSerializer xmldes=new XmlSerializer(type);
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(stream, settings);
		return xmldes.Deserialize(reader);
	}
	
	public static string Serializer(Type type,object obj)
	{
		MemoryStream Stream = new MemoryStream();
		XmlSerializer xml = new XmlSerializer(type);
		try
		{
			//序列化对象
			xml.Serialize(Stream, obj);
		}
		catch (InvalidOperationException)
		{
			throw;
		}
		// Rewinds after writing; without this, ReadToEnd would start at the end and return an
		// empty string.
		Stream.Position = 0;
		StreamReader sr = new StreamReader(Stream);
		string str = sr.ReadToEnd();
		
		sr.Dispose();
		Stream.Dispose();
		
		return str;
	}
	
}
