/*
 * Base of the data classes that are saved as XML files under Application.persistentDataPath. Each
 * subclass passes its file name to the constructor; the name is kept out of the XML. ReadXML gives
 * the object read from that file, or null when there is none, WriteXML replaces the file and
 * DeleteXML removes it. The XML is written for the object's runtime type. Nested data classes
 * share short names, such as Collectable.Data and CollectableManager.Data, so every nested type of
 * the assembly is given its full name, such as "Collectable.Data", as its XML type name.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

public abstract class PersistentData
{
	private string fileName;

	/// <summary>
	/// XmlSerializer builds code for every serializer made with overrides, so one is kept per type.
	/// </summary>
	private static Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

	protected PersistentData(string fileName)
	{
		this.fileName = fileName;
	}

	private string FilePath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, fileName);
		}
	}

	public PersistentData ReadXML()
	{
		if(!File.Exists(FilePath))
			return null;

		using(FileStream stream = File.OpenRead(FilePath))
			return (PersistentData)Serializer(GetType()).Deserialize(stream);
	}

	public void WriteXML()
	{
		Directory.CreateDirectory(Application.persistentDataPath);

		using(FileStream stream = File.Create(FilePath))
			Serializer(GetType()).Serialize(stream, this);
	}

	public void DeleteXML()
	{
		File.Delete(FilePath);
	}

	private static XmlSerializer Serializer(Type type)
	{
		XmlSerializer serializer;

		if(serializers.TryGetValue(type, out serializer))
			return serializer;

		XmlAttributeOverrides overrides = new XmlAttributeOverrides();

		foreach(Type nested in type.Assembly.GetTypes())
		{
			if(nested.IsNested && !nested.IsGenericTypeDefinition && !nested.Name.StartsWith("<"))
			{
				XmlAttributes attributes = new XmlAttributes();
				attributes.XmlType = new XmlTypeAttribute(nested.FullName.Replace('+', '.'));
				overrides.Add(nested, attributes);
			}
		}

		serializer = new XmlSerializer(type, overrides);
		serializers[type] = serializer;

		return serializer;
	}
}
