/*
 * Small helpers shared by the game's storage code. GetHash gives the MD5 digest of a string's UTF-8
 * bytes as 32 lowercase hex digits, so EncryptedPrefs can tell a store it wrote from an edited one.
 */
using System.Security.Cryptography;
using System.Text;

public static class Support
{
	public static string GetHash(string text)
	{
		byte[] digest = MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder sb = new StringBuilder(digest.Length * 2);
		foreach (byte b in digest)
			sb.Append(b.ToString("x2"));
		return sb.ToString();
	}
}
