/// <summary>
/// The encoding of the unsent-data file: UTF-8 with each byte mixed with a rolling key, so the
/// file does not read as plain text. RevertString undoes ConvertString.
/// </summary>
public static class SecretCode
{
	private static readonly byte[] KEY = System.Text.Encoding.ASCII.GetBytes("unsent");

	public static byte[] ConvertString(string s)
	{
		byte[] data = System.Text.Encoding.UTF8.GetBytes(s);
		for (int i = 0; i < data.Length; i++) { data[i] ^= (byte)(KEY[i % KEY.Length] + i); }
		return data;
	}

	public static string RevertString(byte[] data)
	{
		var plain = (byte[])data.Clone();
		for (int i = 0; i < plain.Length; i++) { plain[i] ^= (byte)(KEY[i % KEY.Length] + i); }
		return System.Text.Encoding.UTF8.GetString(plain);
	}
}
