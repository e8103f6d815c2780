/*
 * Produces HMAC-SHA1 signatures and JSON request bodies. Encode turns a secret into an MD5 hex key
 * and signs the input with it. Format serializes dictionaries in sorted key order, and
 * CreateRequestData wraps a code and a data string into ASCII JSON bytes.
 */
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;

namespace Lanretor.Data
{
	public static class CryptoHelper
	{
		public static string Encode(string input, string secret, bool base64)
		{
			// The key is the 32-character lowercase hex text of the secret's MD5 hash, not its raw
			// 16 bytes. Under ASCII encoding, any non-ASCII character in the secret becomes '?'.
			string keyString = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(secret)).Aggregate(string.Empty, (s, e) => s + string.Format("{0:x2}", e), s => s);

			var key = Encoding.ASCII.GetBytes(keyString);
			var msg = Encoding.ASCII.GetBytes(input);

			using(var hmac = new HMACSHA1(key))
			{
				var hashArray = hmac.ComputeHash(msg);
				if(base64)
				{
					return System.Convert.ToBase64String(hashArray);
				}
				// The 20-byte HMAC-SHA1 digest becomes 40 lowercase hex characters here, or 28
				// characters through Base64 above.
				return hashArray.Aggregate(string.Empty, (s, e) => s + string.Format("{0:x2}", e), s => s);
			}
		}

		public static string Format<T1, T2>(Dictionary<T1, T2> dictionary)
		{
			// Copying into a SortedDictionary makes the serialized key order independent of the
			// order in which keys were inserted.
			return Format<T1, T2>(new SortedDictionary<T1, T2>(dictionary));
		}

		public static string Format<T1, T2>(SortedDictionary<T1, T2> sortedDictionary)
		{
			return MiniJSON.Json.Serialize(sortedDictionary);
		}

		public static byte[] CreateRequestData(string code, string data)
		{
			SortedDictionary<string, string> request = new SortedDictionary<string, string>();
			request.Add("code", code);
			request.Add("data", data);
			string requestString = Format(request);

			return Encoding.ASCII.GetBytes(requestString);
		}

		public static void SendRequest(string url, string json)
		{
			var bytes = Encoding.ASCII.GetBytes(json);
			SendRequest(url, bytes);
		}

		public static void SendRequest(string url, byte[] data)
		{
			Hashtable headers = new Hashtable();
			headers.Add("Accept", "application/json");
			headers.Add("Content-Type", "application/json");
			headers.Add("Content-Length", data.Length);
		}

	}
}
