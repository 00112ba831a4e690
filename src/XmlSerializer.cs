/*
 * Writes an object of any type T to a file as XML and reads it back, using
 * System.Xml.Serialization.XmlSerializer. This class shares that name, so the inner serializer is
 * always written fully qualified. Serialize creates the file if needed and then truncates it; it
 * returns false when the object could not be written, and the file is then left empty or partial.
 * Deserialize returns default(T) when the file is absent or reading fails.
 */
using System;
using System.IO;
using System.Xml.Serialization;

public class XmlSerializer
{
	public static bool Serialize<T>(T data, string path)
	{
		if (!File.Exists(path))
		{
			File.Create(path).Dispose();
		}
		System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
		// The file always exists after the step above, so this opens it with Truncate, which drops
		// any older, longer content before writing.
		using (FileStream fileStream = (!File.Exists(path)) ? File.Create(path) : new FileStream(path, FileMode.Truncate))
		{
			fileStream.Flush();
			StreamWriter streamWriter = new StreamWriter(fileStream);
			streamWriter.Flush();
			if (xmlSerializer != null && streamWriter != null)
			{
				try
				{
					xmlSerializer.Serialize(streamWriter, data);
				}
				catch (Exception)
				{
					return false;
				}
				return true;
			}
			streamWriter.Close();
			fileStream.Close();
		}
		return false;
	}
	public static T Deserialize<T>(string path)
	{
		if (!File.Exists(path))
		{
			return default(T);
		}
		System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
		using (FileStream fileStream = new FileStream(path, FileMode.Open))
		{
			fileStream.Flush();
			StreamReader streamReader = new StreamReader(fileStream);
			if (xmlSerializer != null && streamReader != null)
			{
				try
				{
					// DTD processing is prohibited and no resolver is set, so the input cannot
					// pull in external entities or documents.
					System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(streamReader, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null });
					return (T)xmlSerializer.Deserialize(xmlReader);
				}
				catch (Exception)
				{
				}
			}
			streamReader.Close();
			fileStream.Close();
		}
		return default(T);
	}
}
