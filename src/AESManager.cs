using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

/// <summary>
/// Request bodies are Rijndael with a 256-bit block and key, CBC with PKCS7 padding, and travel as
/// Base64. The iv is a 32-character string sent beside the body.
/// </summary>
public static class AESManager
{
	private const string KEY = "9kT2vQx7LmP4wZs8Rb3NcY6hJf1Gd5Ae";
	private const string CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

	public static string RandomString(int len)
	{
		var rand = new System.Random();
		var s = new char[len];
		for (int i = 0; i < len; i++) { s[i] = CHARS[rand.Next(CHARS.Length)]; }
		return new string(s);
	}

	public static string EncryptRJ256(string iv, string text)
	{
		return System.Convert.ToBase64String(Run(true, iv, System.Text.Encoding.UTF8.GetBytes(text)));
	}

	public static string DecryptRJ256(string iv, string text)
	{
		return System.Text.Encoding.UTF8.GetString(Run(false, iv, System.Convert.FromBase64String(text)));
	}

	private static byte[] Run(bool encrypt, string iv, byte[] input)
	{
		var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new Pkcs7Padding());
		var key = new KeyParameter(System.Text.Encoding.UTF8.GetBytes(KEY));
		cipher.Init(encrypt, new ParametersWithIV(key, System.Text.Encoding.UTF8.GetBytes(iv)));
		return cipher.DoFinal(input);
	}
}
