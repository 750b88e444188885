/*
 * Reads and writes the zombie mode's configuration classes as XML text: the PlayerPrefs strings
 * kept by GameZomSetting (written on one line) and the TextAsset resources it names.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public static class XmlConfiguration
{
	public static T Read<T>(string text)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringReader reader = new StringReader(text))
		{
			return (T)serializer.Deserialize(reader);
		}
	}

	public static T ReadResource<T>(string name)
	{
		TextAsset asset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError(name + " not exists");
			return default(T);
		}
		return Read<T>(asset.text);
	}

	public static string Write<T>(T data)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		StringWriter text = new StringWriter();
		using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = false }))
		{
			serializer.Serialize(writer, data);
		}
		return text.ToString();
	}
}
