using System.Text;
using System.Security.Cryptography;

namespace cslib {

public static class MD5Helper {
	/// <summary>
	/// The MD5 of the text's bytes in the given encoding, as 32 lower-case hex digits.
	/// </summary>
	public static string GetMd5Sign(string text, Encoding encoding) {
		byte[] hash;
		using(MD5 md5 = MD5.Create()) {
			hash = md5.ComputeHash(encoding.GetBytes(text));
		}
		StringBuilder sb = new StringBuilder(hash.Length * 2);
		foreach(byte b in hash) sb.Append(b.ToString("x2"));
		return sb.ToString();
	}
}

}
