// Stand-in for the studio framework's CryptoUtilities: MD5 digests, crypt signing and RC4.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

public static class CryptoUtilities
{
	private const string SALT_CHARS = "./0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
	private static readonly object s_crypt_lock = new object();

	[DllImport("libcrypt.so.1", EntryPoint = "crypt")]
	private static extern IntPtr crypt(string key, string salt);

	/// Lower-case hex MD5 of the UTF-8 text.
	public static string gc_md5(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}

	/// A fresh salt for the traditional (DES) crypt: two salt characters.
	public static string generate_crypt_salt()
	{
		return new string(new[] { SALT_CHARS[RandomNumberGenerator.GetInt32(64)], SALT_CHARS[RandomNumberGenerator.GetInt32(64)] });
	}

	/// The traditional 13-character crypt, under the salt's first two characters, of the MD5 of the keys
	/// (sorted, joined); the salt may be a whole earlier result, so gc_hash_crypt(result, keys) == result checks a signature.
	public static string gc_hash_crypt(string salt, string[] keys)
	{
		string[] sorted = (string[])keys.Clone();
		Array.Sort(sorted, StringComparer.Ordinal);
		lock (s_crypt_lock)
		{
			return Marshal.PtrToStringAnsi(crypt(gc_md5(string.Concat(sorted)), salt.Length > 2 ? salt.Substring(0, 2) : salt));
		}
	}

	/// RC4 of the UTF-8 text under the key, as base64.
	public static string gc_rc4_encrypt(string key, string text)
	{
		byte[] data = Encoding.UTF8.GetBytes(text ?? string.Empty);
		rc4(data, key);
		return Convert.ToBase64String(data);
	}

	/// RC4 in place.
	public static bool gc_rc4_byte_encrypt(byte[] data, string key)
	{
		return rc4(data, key);
	}

	/// RC4 in place (the same keystream undoes the encryption).
	public static bool gc_rc4_byte_decrypt(byte[] data, string key)
	{
		return rc4(data, key);
	}

	private static bool rc4(byte[] data, string key)
	{
		if (data == null || string.IsNullOrEmpty(key)) return false;
		byte[] k = Encoding.UTF8.GetBytes(key);
		byte[] s = new byte[256];
		for (int i = 0; i < 256; i++) s[i] = (byte)i;
		for (int i = 0, j = 0; i < 256; i++)
		{
			j = (j + s[i] + k[i % k.Length]) & 0xff;
			(s[i], s[j]) = (s[j], s[i]);
		}
		for (int n = 0, i = 0, j = 0; n < data.Length; n++)
		{
			i = (i + 1) & 0xff;
			j = (j + s[i]) & 0xff;
			(s[i], s[j]) = (s[j], s[i]);
			data[n] ^= s[(s[i] + s[j]) & 0xff];
		}
		return true;
	}
}
