// Stand-in for the studio framework's CryptoUtilities: MD5 digests, MD5-crypt signing and RC4.
using System;
using System.Security.Cryptography;
using System.Text;

public static class CryptoUtilities
{
	private const string CRYPT_MAGIC = "$1$";
	private const string ITOA64 = "./0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

	/// Lower-case hex MD5 of the UTF-8 text.
	public static string gc_md5(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}

	/// A fresh MD5-crypt salt, "$1$" and eight salt characters.
	public static string generate_crypt_salt()
	{
		StringBuilder sb = new StringBuilder(CRYPT_MAGIC);
		for (int i = 0; i < 8; i++)
		{
			sb.Append(ITOA64[RandomNumberGenerator.GetInt32(ITOA64.Length)]);
		}
		return sb.ToString();
	}

	/// MD5-crypt of the keys (sorted, joined) under the salt; the salt may be a whole earlier result, so
	/// gc_hash_crypt(result, keys) == result checks a signature.
	public static string gc_hash_crypt(string salt, string[] keys)
	{
		string[] sorted = (string[])keys.Clone();
		Array.Sort(sorted, StringComparer.Ordinal);
		return md5_crypt(string.Concat(sorted), salt);
	}

	private static string md5_crypt(string password, string salt)
	{
		if (salt.StartsWith(CRYPT_MAGIC, StringComparison.Ordinal))
		{
			salt = salt.Substring(CRYPT_MAGIC.Length);
		}
		int end = salt.IndexOf('$');
		if (end >= 0) salt = salt.Substring(0, end);
		if (salt.Length > 8) salt = salt.Substring(0, 8);

		byte[] pw = Encoding.UTF8.GetBytes(password);
		byte[] sl = Encoding.ASCII.GetBytes(salt);
		byte[] magic = Encoding.ASCII.GetBytes(CRYPT_MAGIC);

		byte[] alt = MD5.HashData(concat(pw, sl, pw));
		var ctx = new System.Collections.Generic.List<byte>();
		ctx.AddRange(pw); ctx.AddRange(magic); ctx.AddRange(sl);
		for (int left = pw.Length; left > 0; left -= 16)
		{
			ctx.AddRange(new ArraySegment<byte>(alt, 0, Math.Min(16, left)));
		}
		for (int i = pw.Length; i != 0; i >>= 1)
		{
			ctx.Add((i & 1) != 0 ? (byte)0 : (pw.Length > 0 ? pw[0] : (byte)0));
		}
		byte[] final = MD5.HashData(ctx.ToArray());

		for (int i = 0; i < 1000; i++)
		{
			byte[] a = (i & 1) != 0 ? pw : final;
			byte[] b = (i % 3) != 0 ? sl : Array.Empty<byte>();
			byte[] c = (i % 7) != 0 ? pw : Array.Empty<byte>();
			byte[] d = (i & 1) != 0 ? final : pw;
			final = MD5.HashData(concat(a, b, c, d));
		}

		StringBuilder sb = new StringBuilder(CRYPT_MAGIC).Append(salt).Append('$');
		int[][] groups = { new[] { 0, 6, 12 }, new[] { 1, 7, 13 }, new[] { 2, 8, 14 }, new[] { 3, 9, 15 }, new[] { 4, 10, 5 } };
		foreach (int[] g in groups)
		{
			to64(sb, (final[g[0]] << 16) | (final[g[1]] << 8) | final[g[2]], 4);
		}
		to64(sb, final[11], 2);
		return sb.ToString();
	}

	private static void to64(StringBuilder sb, int value, int count)
	{
		while (count-- > 0)
		{
			sb.Append(ITOA64[value & 0x3f]);
			value >>= 6;
		}
	}

	private static byte[] concat(params byte[][] parts)
	{
		int length = 0;
		foreach (byte[] p in parts) length += p.Length;
		byte[] result = new byte[length];
		int offset = 0;
		foreach (byte[] p in parts)
		{
			Buffer.BlockCopy(p, 0, result, offset, p.Length);
			offset += p.Length;
		}
		return result;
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
