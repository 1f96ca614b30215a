using System;
using System.Security.Cryptography;

/// <summary>
/// Hashes for signing the game's web calls.
/// </summary>
public static class Encryption {

	public enum Type {
		SHA256
	}

	public static byte[] Encrypt(byte[] data, Type type) {
		switch(type) {
			case Type.SHA256:
				return SHA256.HashData(data);
		}
		throw new ArgumentException("Unknown encryption type " + type);
	}
}
