/*
 * Stores any serializable object as a byte array via BinaryFormatter, so it can sit in a
 * serialized field; Get deserializes a fresh object and casts it to T.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class SerializedStructure
{
	public byte[] bytes;

	public SerializedStructure (object o)
	{
		Set (o);
	}
	
	public void Set (object o)
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		binaryFormatter.Serialize(stream, o);
		this.bytes = stream.ToArray();
	}

	public T Get<T>()
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream(this.bytes);
		return (T)binaryFormatter.Deserialize(stream);
	}
}
