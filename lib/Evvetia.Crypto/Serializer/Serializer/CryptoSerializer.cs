/*
 * Encrypts the formatter's output with AES using one key fixed for the whole process, and decrypts
 * before handing data back to the formatter. Serialize writes the value into a memory stream,
 * encrypts it under a freshly generated IV and puts the IV in front. Deserialize splits the IV
 * off, decrypts the rest and lets the formatter read the plaintext. The stream and async overloads
 * all go through the byte-array methods; the async ones run them on the thread pool.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Evvetia.Serializer.Serializer
{
	/// <summary>
	/// Writes the formatter's output encrypted: a random IV (16 bytes) followed by the AES-256-CBC
	/// (PKCS7) ciphertext. Every reader and writer of the station's files goes through here.
	/// </summary>
	public class CryptoSerializer : IBSerializer
	{
		private const int IvLength = 16;

		private static readonly byte[] Key;

		private readonly ISerializeFormatter _formatter;

		static CryptoSerializer()
		{
			using (var sha = SHA256.Create())
			{
				// The key is the 32-byte SHA-256 of this class's full name, which selects AES-256;
				// renaming or moving the class changes the key and leaves earlier files
				// unreadable.
				Key = sha.ComputeHash(Encoding.UTF8.GetBytes(typeof(CryptoSerializer).FullName));
			}
		}

		public CryptoSerializer(ISerializeFormatter formatter)
		{
			_formatter = formatter;
		}

		public byte[] Serialize<T>(T value)
		{
			using (var plain = new MemoryStream())
			using (var aes = Aes.Create())
			{
				_formatter.Serialize(plain, value, typeof(T));
				aes.Key = Key;
				aes.GenerateIV();
				using (var encryptor = aes.CreateEncryptor())
				{
					// GetBuffer may be longer than the written data, so only plain.Length bytes
					// are encrypted; for example, 20 bytes of XML pad to 32 bytes of ciphertext,
					// giving 48 bytes with the IV.
					return aes.IV.Concat(encryptor.TransformFinalBlock(plain.GetBuffer(), 0, (int)plain.Length)).ToArray();
				}
			}
		}

		public void Serialize<T>(T value, Stream stream)
		{
			var data = Serialize(value);
			stream.Write(data, 0, data.Length);
		}

		public T Deserialize<T>(byte[] data)
		{
			// At least the IV plus one byte is required, so an empty or IV-only input fails here
			// rather than inside the decryptor.
			if (data == null || data.Length <= IvLength)
			{
				throw new CryptographicException("Нет данных.");
			}

			using (var aes = Aes.Create())
			{
				aes.Key = Key;
				aes.IV = data.Take(IvLength).ToArray();
				using (var decryptor = aes.CreateDecryptor())
				using (var plain = new MemoryStream(decryptor.TransformFinalBlock(data, IvLength, data.Length - IvLength)))
				{
					return (T)_formatter.Deserialize(plain, typeof(T));
				}
			}
		}

		public T Deserialize<T>(Stream stream)
		{
			using (var data = new MemoryStream())
			{
				// The stream is read from its current position to its end before decrypting,
				// because the IV and the final padded block both need the complete data.
				stream.CopyTo(data);
				return Deserialize<T>(data.ToArray());
			}
		}

		public Task<byte[]> SerializeAsync<T>(T value)
		{
			return Task.Run(() => Serialize(value));
		}

		public Task SerializeAsync<T>(T value, Stream stream)
		{
			return Task.Run(() => Serialize(value, stream));
		}

		public Task<T> DeserializeAsync<T>(byte[] data)
		{
			return Task.Run(() => Deserialize<T>(data));
		}

		public Task<T> DeserializeAsync<T>(Stream stream)
		{
			return Task.Run(() => Deserialize<T>(stream));
		}
	}
}
