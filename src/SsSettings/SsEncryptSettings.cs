using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SsSettings
{
	/// <summary>
	/// Settings kept as XML in an encrypted file: the file holds a 16-byte IV, then the UTF-8 XML
	/// text encrypted with AES-CBC under the key below.
	/// </summary>
	public class SsEncryptSettings<T> : XmlSettings<T> where T : new()
	{
		static readonly byte[]	Key		= SHA256.HashData(Encoding.UTF8.GetBytes("SsSettings.SsEncryptSettings"));

		public SsEncryptSettings(string file_name) : base(file_name)
		{
		}
		public static string ReadAllText(string path)
		{
			string	result		= null;
			byte[]	data		= File.ReadAllBytes(path);
			using(Aes aes = Aes.Create())
			{
				aes.Key			= Key;
				result			= Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
			}
			return result;
		}
		public static void WriteAllText(string path, string text)
		{
			using(Aes aes = Aes.Create())
			{
				aes.Key			= Key;
				byte[]	data	= aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
				File.WriteAllBytes(path, [.. aes.IV, .. data]);
			}
		}
		protected override string ReadText(string file_name)
		{
			return ReadAllText(file_name);
		}
		protected override void WriteText(string file_name, string text)
		{
			WriteAllText(file_name, text);
		}
	}
}
