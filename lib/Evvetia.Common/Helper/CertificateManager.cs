/*
 * Checks that a certificate zip package belongs to the station's region, then reads it. It gathers
 * the bytes of each file entry, makes sure each parses as X.509, and finds the newest entry time.
 * It returns these with the MD5 of the whole package file. A wrong region, a file that is not a
 * certificate, or an empty archive ends the call with an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Evvetia.Extension;

namespace Evvetia.Common.Helper
{
	/// <summary>
	/// Чтение пакета сертификатов: zip-архив с файлами сертификатов; номер региона — первое число
	/// в имени файла пакета (без числа пакет считается пакетом региона станции).
	/// </summary>
	public static class CertificateManager
	{
		public static CertificatePackage Parse(string fileName, int stationRegion, out int region, out DateTime? packageDateTime)
		{
			// The first run of digits anywhere in the name is used. For "pkg77_3.zip" this gives
			// 77, and for "certs.zip" nothing matches.
			var match = Regex.Match(Path.GetFileNameWithoutExtension(fileName) ?? string.Empty, @"\d+");
			// A run too long for int makes int.Parse throw OverflowException.
			region = match.Success ? int.Parse(match.Value) : stationRegion;
			if (region != stationRegion)
			{
				throw new InvalidOperationException($"Пакет сертификатов предназначен для региона {region}, а станция относится к региону {stationRegion}.");
			}

			var certificates = new List<byte[]>();
			DateTime? newest = null;
			using (var archive = ZipFile.OpenRead(fileName))
			{
				// Entries with an empty Name are folder entries, so they are skipped.
				foreach (var entry in archive.Entries.Where(e => !string.IsNullOrEmpty(e.Name)))
				{
					byte[] data;
					using (var stream = entry.Open())
					using (var ms = new MemoryStream())
					{
						stream.CopyTo(ms);
						data = ms.ToArray();
					}

					// проверка, что файл — сертификат X.509
					using (new X509Certificate2(data))
					{
					}

					certificates.Add(data);
					// The package date is the latest entry write time, in local time.
					var written = entry.LastWriteTime.LocalDateTime;
					if (newest == null || written > newest)
					{
						newest = written;
					}
				}
			}

			// Only archives with no file entries reach this point with nothing collected, because
			// a bad entry has already thrown.
			if (certificates.Count == 0)
			{
				throw new InvalidDataException("В пакете нет сертификатов.");
			}

			packageDateTime = newest;
			// The hash covers the zip file itself, not the certificates taken from it.
			using (var fs = File.OpenRead(fileName))
			{
				return new CertificatePackage(certificates) { PackageDateTime = newest, Md5 = fs.GetMd5Hash() };
			}
		}
	}
}
