/*
 * Builds byte images of the binary file kinds the tests feed to the code under test, and an
 * encrypted payload with its hash to go inside them. Each public builder goes through Write, which
 * emits a four-letter ASCII signature and then lets the builder append its fields through one
 * BinaryWriter. Fields are written in a fixed order, with Str for optional strings and Blob for
 * optional byte arrays, so a reader must take them back in exactly that order. Encrypt produces
 * the encrypted bytes and hash that Variant carries.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Evvetia.Entities.Entity;
using Evvetia.Entities.Packages;

namespace Tests.Helpers
{
	/// <summary>
	/// Writes exam-material files in the format Evvetia.Creator.EvvetiaFileReader describes.
	/// </summary>
	public static class EvvetiaFileWriter
	{
		/// <summary>
		/// The arrays are not checked; a null numbers array throws inside the body before any bytes
		/// are returned.
		/// </summary>
		public static byte[] Variant(byte kind, int region, int subject, DateTime examDate, string[] numbers, byte[] hash, byte[] encrypted)
		{
			return Write("EVVK", w =>
			{
				w.Write(kind);
				w.Write(region);
				w.Write(subject);
				// Dates are stored as their 64-bit tick count, so the DateTime's Kind is not kept.
				w.Write(examDate.Ticks);
				w.Write(numbers.Length);
				foreach (var n in numbers)
					Str(w, n);
				Blob(w, hash);
				Blob(w, encrypted);
			});
		}

		public static byte[] Content(string metadata, byte[] content)
		{
			return Write("EVVM", w => { Str(w, metadata); Blob(w, content); });
		}

		public static byte[] Oge20(Oge20MetaData m, byte[] pdf)
		{
			return Write("OG20", w =>
			{
				w.Write(m.RegionCode);
				w.Write(m.ExamDate.Ticks);
				Str(w, m.VariantCode);
				w.Write(m.SubjectCode);
				// The six blanks always go out in this order, each as a Blob, so an unset blank
				// costs only its -1 length.
				foreach (var blank in new[] { m.BlankR, m.Blank1, m.Blank2, m.BlankDop, m.CheckPage, m.BlankDbo2 })
					Blob(w, blank);
				// Each blank-number row is five Str fields in the listed order, after a count of
				// rows.
				w.Write(m.BlankNumbers.Length);
				foreach (var b in m.BlankNumbers)
					foreach (var s in new[] { b.EvvetiaNumber, b.BarcodeR, b.BarcodeAB, b.BarcodeC, b.BarcodeC2 })
						Str(w, s);
				Blob(w, pdf);
			});
		}

		public static byte[] Voice(params Tuple<string, byte[]>[] files)
		{
			return Write("VOIC", w =>
			{
				w.Write(files.Length);
				foreach (var f in files)
				{
					Str(w, f.Item1);
					Blob(w, f.Item2);
				}
			});
		}

		public static byte[] Package(PackageMetadata m, params PackageEvvetia[] files)
		{
			return Write("EVVP", w =>
			{
				w.Write(m.RegionCode);
				w.Write(m.SubjectCode);
				w.Write(m.ExamDate.Ticks);
				// The enum is stored as its int value.
				w.Write((int)m.PackageType);
				Str(w, m.PackageNumber);
				Files(w, files);
			});
		}

		public static byte[] FullPackage(int region, int subject, DateTime examDate, string[] numbers, params Tuple<Guid, int, PackageType, PackageEvvetia[]>[] packages)
		{
			return Write("EVVF", w =>
			{
				w.Write(region);
				w.Write(subject);
				w.Write(examDate.Ticks);
				w.Write(numbers.Length);
				foreach (var n in numbers)
					Str(w, n);
				w.Write(packages.Length);
				foreach (var p in packages)
				{
					// Guid.ToByteArray gives 16 bytes, written with no length prefix, unlike Blob.
					w.Write(p.Item1.ToByteArray());
					w.Write(p.Item2);
					w.Write((int)p.Item3);
					Files(w, p.Item4);
				}
			});
		}

		/// <summary>
		/// Encrypts as Evvetia.Crypto's CryptoHelper decrypts in password mode: IV + AES-256-CBC,
		/// key PBKDF2(password, IV, 1000); hash = MD5 of the plain data.
		/// </summary>
		public static byte[] Encrypt(string password, byte[] plain, out byte[] hash)
		{
			// The hash is taken over the plain bytes, not over the returned ciphertext.
			using (var md5 = MD5.Create())
				hash = md5.ComputeHash(plain);
			using (var aes = Aes.Create())
			{
				// A new random IV on every call, so two calls on the same input return different
				// bytes.
				aes.GenerateIV();
				// The IV doubles as the PBKDF2 salt, and 32 derived bytes select the 256-bit key.
				using (var kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), aes.IV, 1000))
					aes.Key = kdf.GetBytes(32);
				using (var encryptor = aes.CreateEncryptor())
					return aes.IV.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray();
			}
		}

		private static void Files(BinaryWriter w, PackageEvvetia[] files)
		{
			w.Write(files.Length);
			foreach (var f in files)
			{
				Str(w, f.FileName);
				Blob(w, f.Evvetia);
			}
		}

		/// <summary>
		/// Shared framing for every builder: the signature first, then whatever the body writes.
		/// </summary>
		private static byte[] Write(string signature, Action<BinaryWriter> body)
		{
			var stream = new MemoryStream();
			using (var w = new BinaryWriter(stream, Encoding.UTF8))
			{
				// A byte array is written with no length prefix, so each four-letter signature
				// takes exactly four bytes.
				w.Write(Encoding.ASCII.GetBytes(signature));
				body(w);
			}
			// Disposing the writer flushes it, and MemoryStream.ToArray still works after the
			// stream is closed.
			return stream.ToArray();
		}

		private static void Str(BinaryWriter w, string s)
		{
			// A one-byte presence flag comes first, and null writes only that false byte;
			// otherwise Write(string) adds a 7-bit-encoded length and the UTF-8 bytes, so "AB"
			// becomes 01 01 02 41 42.
			w.Write(s != null);
			if (s != null)
				w.Write(s);
		}

		private static void Blob(BinaryWriter w, byte[] b)
		{
			// Null is written as length -1 with no bytes, while an empty array is length 0, so the
			// two stay distinct.
			w.Write(b?.Length ?? -1);
			if (b != null)
				w.Write(b);
		}
	}
}
