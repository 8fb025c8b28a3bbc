using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

// Patch check. A .crc file holds the MD5 of its file as 32 lowercase hex characters in ASCII, nothing else.
public static class MD5Crypto
{
	public static string MakeMD5(string path)
	{
		using (MD5 md5 = MD5.Create())
		{
			return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(path))).Replace("-", "").ToLower();
		}
	}

	public static bool CompareMD5(string md5, byte[] crcFileBytes)
	{
		return md5 == Encoding.ASCII.GetString(crcFileBytes);
	}
}
