using System;
using System.Security.Cryptography;
using System.Text;

namespace Configurator360AddinClient.PersistentData
{
	static class HashFunction
	{
		/// <summary>
		/// Hashes the UTF-16 bytes of s. The result is always 32 uppercase hex characters, usable
		/// in a file name. A null s throws.
		/// </summary>
		internal static string ComputeMD5Hash(string s)
		{
			// Convert the string into bytes.
			var bytes = Encoding.Unicode.GetBytes(s);

			var hashBytes = MD5.Create().ComputeHash(bytes);

			// Convert the bytes to base 16 text.
			return BitConverter.ToString(hashBytes).Replace("-", string.Empty);
		}
	}
}
