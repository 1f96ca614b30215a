/*
 * Writes values one after another into a byte array to send over the network, and reads them back
 * in the same order from an array it is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UnitySerializer
{
	private List<byte> bytes = new List<byte>();
	private int readPosition;

	public byte[] ByteArray
	{
		// The getter returns a copy. Setting the array replaces the data and restarts reading at
		// its first byte, ready for a received message.
		get { return bytes.ToArray(); }
		set
		{
			bytes = new List<byte>(value);
			readPosition = 0;
		}
	}

	public void Clear()
	{
		bytes.Clear();
		readPosition = 0;
	}

	/// <summary>
	/// Values carry no type tags or lengths, so the reader must call the Deserialize methods in
	/// exactly the order and types that were written. An int or float takes 4 bytes and a double 8,
	/// in BitConverter's machine byte order.
	/// </summary>
	public void Serialize(int value) { bytes.AddRange(BitConverter.GetBytes(value)); }
	public void Serialize(float value) { bytes.AddRange(BitConverter.GetBytes(value)); }
	public void Serialize(double value) { bytes.AddRange(BitConverter.GetBytes(value)); }

	public void Serialize(Vector3 value)
	{
		Serialize(value.x);
		Serialize(value.y);
		Serialize(value.z);
	}

	public void Serialize(Quaternion value)
	{
		Serialize(value.x);
		Serialize(value.y);
		Serialize(value.z);
		Serialize(value.w);
	}

	private byte[] Read(int count)
	{
		// A read that would run past the end throws before readPosition moves, so the position
		// stays where it was.
		if (readPosition + count > bytes.Count)
			throw new InvalidOperationException("UnitySerializer: read past the end of the data");
		byte[] read = bytes.GetRange(readPosition, count).ToArray();
		readPosition += count;
		return read;
	}

	public int DeserializeInt() { return BitConverter.ToInt32(Read(4), 0); }
	public float DeserializeFloat() { return BitConverter.ToSingle(Read(4), 0); }
	public double DeserializeDouble() { return BitConverter.ToDouble(Read(8), 0); }

	public Vector3 DeserializeVector3()
	{
		// C# evaluates arguments left to right, so x, y and z are read back in the order Serialize
		// wrote them.
		return new Vector3(DeserializeFloat(), DeserializeFloat(), DeserializeFloat());
	}

	public Quaternion DeserializeQuaternion()
	{
		return new Quaternion(DeserializeFloat(), DeserializeFloat(), DeserializeFloat(), DeserializeFloat());
	}
}
