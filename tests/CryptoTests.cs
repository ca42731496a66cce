/*
 * Exercises the station's cryptography and file formats. The tests cover unwrapping a session key
 * with an RSA token and decrypting with it, deriving a key from a password, serializer round trips
 * for key, password and journal files, picking password-key items for one station, and
 * password-protected zip archives of log folders. The helpers TestToken, LoadService, Encrypt and
 * Md5 build their inputs in the layout the services read: a loaded token container, IV-prefixed
 * AES ciphertext and an MD5 checksum of the plaintext.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Evvetia.Common.Infrastructure.Entities;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Compress;
using Evvetia.Compress.Outputs;
using Evvetia.Compress.Sources;
using Evvetia.Crypto.Infrastructure.Extensions;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Infrastructure.KeyPassword;
using Evvetia.Crypto.Infrastructure.KeyPassword.Entities;
using Evvetia.Crypto.Interfaces.Segments.Decrypting;
using Evvetia.Crypto.Rsa;
using Evvetia.Crypto.Rsa.Entities;
using Evvetia.Crypto.Rsa.Helpers;
using Evvetia.ProtocolEntities.Items;
using Evvetia.ProtocolEntities.Protocols;
using Evvetia.Serializer.Serializer;
using Evvetia.Serializer.Serializer.SerializeFormatters;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests
{
	public class CryptoTests
	{
		/// <summary>
		/// One serializer shared by all tests; it writes and reads key files, password files and
		/// journals alike.
		/// </summary>
		private static readonly IBSerializer Serializer = new CryptoSerializer(new SerializeFormatterOge());

		// Test tokens made with openssl (PKCS#12 without a password): CN=OGE-TOKEN-01 and CN=OGE-TOKEN-02.
		private static X509Certificate2 TestToken(string name)
		{
			// The test files sit two directories above the build output, in Crypto; for example,
			// "OGE-TOKEN-01" maps to token01.pfx.
			var testDir = Path.GetDirectoryName(new Uri(typeof(CryptoTests).Assembly.CodeBase).LocalPath);
			var file = Path.Combine(testDir, "..", "..", "Crypto", name.Replace("OGE-TOKEN-", "token") + ".pfx");
			// Exportable is required because LoadService exports the certificate again as PKCS#12.
			return new X509Certificate2(File.ReadAllBytes(file), (string)null, X509KeyStorageFlags.Exportable);
		}

		private static RsaCryptoService LoadService(X509Certificate2 token)
		{
			var service = new RsaCryptoService(new CryptoHelper());
			// The container carries the certificate's common name and the full PFX, with an empty
			// export password.
			var container = new OgeTokenContainer { OgeToken = token.GetNameInfo(X509NameType.SimpleName, false), CapiceConstant = token.Export(X509ContentType.Pkcs12, string.Empty) };
			// A null name is passed here; TokenContainer_WithoutTheNamedCertificate_LoadsNothing
			// shows that an unknown name makes LoadContainer return false.
			Assert.True(service.LoadContainer(container, null));
			return service;
		}

		// Encrypted material in the format CryptoHelper reads: IV, then AES-256-CBC; hash = MD5.
		private static byte[] Encrypt(byte[] plain, byte[] key, byte[] iv)
		{
			using (var aes = Aes.Create())
			{
				aes.Key = key;
				aes.IV = iv;
				using (var encryptor = aes.CreateEncryptor())
				{
					// Aes.Create defaults to CBC with PKCS7 padding; a 32-byte key gives AES-256,
					// and the 16-byte IV is prepended to the ciphertext.
					return iv.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray();
				}
			}
		}

		private static byte[] Md5(byte[] data)
		{
			using (var md5 = MD5.Create())
			{
				return md5.ComputeHash(data);
			}
		}

		[Fact]
		public void TokenKey_DecryptsWhatWasEncryptedForIt()
		{
			var token = TestToken("OGE-TOKEN-01");
			var service = LoadService(token);
			var plain = Encoding.UTF8.GetBytes("%PDF-1.4 вариант 1001");
			// A fixed session key of bytes 1 to 32 and an all-zero IV keep the ciphertext the same
			// on every run.
			var sessionKey = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
			var data = Encrypt(plain, sessionKey, new byte[16]);
			var keyExchange = new KeyExchange
			{
				SubjectCode = 2,
				PackageNumbers = new[] { new KeyPackageNumber { EvvetiaNumber = "1001" } },
				Thumbprint = token.Thumbprint,
				EncryptedKey = token.GetRSAPublicKey().Encrypt(sessionKey, RSAEncryptionPadding.OaepSHA1)
			};

			// As the station does: CryptoKeySelector serializes the key, CryptoServiceCover reads it back.
			var stored = Serializer.Deserialize<KeyExchange>(Serializer.Serialize(keyExchange));
			// ToCspKey checks the thumbprint against the loaded certificate before unwrapping; the
			// next test shows a mismatch throws DecryptingException.
			var cspKey = stored.ToCspKey(service.GetCertificate());

			// Decrypt takes the ciphertext, the expected MD5 of the plaintext and the RSA-wrapped
			// key, and must give back the original bytes.
			Assert.Equal(plain, service.Decrypt(data, Md5(plain), cspKey.SystemIdentity));
			Assert.Equal("OGE-TOKEN-01", service.GetContainer.Container);
			Assert.Equal("1001", stored.PackageNumbers.Single().EvvetiaNumber);
		}

		[Fact]
		public void TokenKey_IssuedForAnotherToken_IsRefused()
		{
			var token = TestToken("OGE-TOKEN-01");
			var other = TestToken("OGE-TOKEN-02");
			var service = LoadService(token);
			var sessionKey = new byte[32];
			var keyForOther = new KeyExchange { Thumbprint = other.Thumbprint, EncryptedKey = other.GetRSAPublicKey().Encrypt(sessionKey, RSAEncryptionPadding.OaepSHA1) };

			// The thumbprint belongs to the second token, so the first token's certificate refuses
			// it.
			Assert.Throws<DecryptingException>(() => keyForOther.ToCspKey(service.GetCertificate()));
			// A key wrapped for another RSA key fails even when presented as this token's.
			Assert.Throws<DecryptingException>(() => service.Decrypt(Encrypt(new byte[] { 1 }, sessionKey, new byte[16]), Md5(new byte[] { 1 }), keyForOther.EncryptedKey));
		}

		[Fact]
		public void TokenContainer_WithoutTheNamedCertificate_LoadsNothing()
		{
			var token = TestToken("OGE-TOKEN-01");
			var service = new RsaCryptoService(new CryptoHelper());

			// The PFX holds only OGE-TOKEN-01, so asking for OGE-TOKEN-99 loads nothing;
			// GetCertificate is then null, and Decrypt reports DecryptingException.
			Assert.False(service.LoadContainer(new OgeTokenContainer { CapiceConstant = token.Export(X509ContentType.Pkcs12, string.Empty) }, "OGE-TOKEN-99"));
			Assert.Null(service.GetCertificate());
			Assert.Throws<DecryptingException>(() => service.Decrypt(new byte[32], new byte[16], new byte[256]));
		}

		[Fact]
		public void Password_DecryptsAndWrongPasswordIsRefused()
		{
			var plain = Encoding.UTF8.GetBytes("материалы");
			var iv = Enumerable.Range(100, 16).Select(i => (byte)i).ToArray();
			byte[] key;
			// PBKDF2 with the IV as salt and 1000 iterations, giving 32 bytes for AES-256; the
			// service must derive the key the same way from the password and the IV it reads.
			using (var kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes("ПАРОЛЬ7"), iv, 1000))
			{
				key = kdf.GetBytes(32);
			}

			var data = Encrypt(plain, key, iv);
			var service = new RsaCryptoService(new CryptoHelper());

			service.SetPassword("ПАРОЛЬ7");
			Assert.Equal(plain, service.Decrypt(data, Md5(plain)));
			// The same ciphertext with a different password must end in DecryptingException, not
			// in wrong plaintext.
			service.SetPassword("ПАРОЛЬ8");
			Assert.Throws<DecryptingException>(() => service.Decrypt(data, Md5(plain)));
		}

		[Fact]
		public async Task Serializer_RoundTripsKeyFileAndPasswordFile()
		{
			var metadata = new KeyExchangeMetadata
			{
				ExamDate = new DateTime(2026, 5, 20),
				RegionCode = 77,
				StationCode = 1234,
				KeyExchanges = new[] { new KeyExchange { SubjectCode = 2 }, new KeyExchange { SubjectCode = 3 } }.Where(k => k.SubjectCode > 0),
				AuditoiesInfo = new[] { new KeyAuditoryInfo { SubjectCode = 2, AuditoryType = 2, AuditoryCode = 101, ParticipantCount = 15 } }
			};
			// KeyExchanges is a deferred Where query, not an array, so this round trip also checks
			// that the query is enumerated; both items have SubjectCode above 0, giving 2 and 3.
			var readMetadata = await Serializer.DeserializeAsync<KeyExchangeMetadata>(await Serializer.SerializeAsync(metadata));

			Assert.Equal(1234, readMetadata.StationCode);
			Assert.Equal(new[] { 2, 3 }, readMetadata.KeyExchanges.Select(k => k.SubjectCode));
			Assert.Equal(15, readMetadata.AuditoiesInfo.Single().ParticipantCount);

			var file = Path.GetTempFileName();
			try
			{
				// Password bytes are in code page 1251, and TokenPass is empty.
				var passwords = new[] { new PasswordExchange { TokenPass = new byte[0], PassWord = Encoding.GetEncoding(1251).GetBytes("2П1001-1") } };
				// OpenOrCreate is used because GetTempFileName has already created the file empty.
				using (var stream = new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite))
				{
					Serializer.Serialize(passwords, stream);
				}

				using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read))
				{
					Assert.Equal(passwords[0].PassWord, Serializer.Deserialize<PasswordExchange[]>(stream).Single().PassWord);
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public async Task Serializer_RoundTripsPrintJournalFile()
		{
			// The print station writes the journal with Serialize; the scan station reads the file back.
			var protocol = new PrintProtocol
			{
				RegionCode = 77,
				Reason = EndExamReason.GosExamEnd,
				ComputerInfo = new ComputerInfo { ComputerName = "PPE-1" },
				FirstPlaybackTime = new DateTime(2026, 5, 20, 10, 0, 0),
				ReservePacks = new System.Collections.Generic.List<ReservePack> { new ReservePack { Name = "R1" } },
				Printed = new[] { new StationPrintEndPrintedKims { Name = "1001", PrintStatus = PrintDocumentStatus.Success } }
			};
			var file = Path.GetTempFileName();
			try
			{
				// Written as a byte array and read back from a stream, so the sync and async forms
				// must agree on the format.
				File.WriteAllBytes(file, Serializer.Serialize(protocol));
				PrintProtocol read;
				using (var stream = File.OpenRead(file))
				{
					read = await Serializer.DeserializeAsync<PrintProtocol>(stream);
				}

				Assert.Equal(EndExamReason.GosExamEnd, read.Reason);
				Assert.Equal("PPE-1", read.ComputerInfo.ComputerName);
				Assert.Equal(protocol.FirstPlaybackTime, read.FirstPlaybackTime);
				Assert.Equal("R1", read.ReservePacks.Single().Name);
				Assert.Equal(PrintDocumentStatus.Success, read.Printed.Single().PrintStatus);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void Serializer_RefusesAKeyFileReadAsPasswordFile()
		{
			// SymmetricKeyService.IsPasswordFile relies on this to tell password files from key files.
			var keyFile = Serializer.Serialize(new KeyExchangeMetadata { RegionCode = 77 });

			// Only failure is asserted, not its exception type: a key file read as a password
			// array must throw, and so must plain, unencrypted XML.
			Assert.ThrowsAny<Exception>(() => Serializer.Deserialize<PasswordExchange[]>(keyFile));
			Assert.ThrowsAny<Exception>(() => Serializer.Deserialize<KeyExchangeMetadata>(Encoding.UTF8.GetBytes("<KeyExchangeMetadata/> not encrypted")));
		}

		// A password as the issuer makes it (without its first two characters): subject, kind,
		// numbers, and the check number bound to exam date, region and station.
		private static byte[] IssuePassword(string body, DateTime examDate, int region, int station)
		{
			using (var md5 = MD5.Create())
			{
				// The first four bytes of MD5 over "date|region|station|body" are read as a UInt32
				// and reduced mod 10000, so the check number is 0 to 9999 and changes with region
				// or station.
				var check = BitConverter.ToUInt32(md5.ComputeHash(Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture, "{0:yyyyMMdd}|{1}|{2}|{3}", examDate, region, station, body))), 0) % 10000;
				return Encoding.GetEncoding(1251).GetBytes(body + "-" + check);
			}
		}

		[Fact]
		public void PasswordKey_GivesItemsOnlyToItsStation()
		{
			var date = new DateTime(2026, 5, 20);
			// Four entries: 1001 becomes the password item, "2О3-2-4" the distribution (position
			// 3, skip 2, count 4), and 5000 the only reserve item for subject 2. The assertions
			// show the subject-3 entry displaces none of them.
			var keyPassword = Serializer.Serialize(new[] { "2П1001", "2О3-2-4", "2Р3-5000-2", "3П7001" }
				.Select(p => new PasswordExchange { TokenPass = new byte[0], PassWord = IssuePassword(p, date, 77, 1234) }).ToArray());
			var service = new SymmetricKeyContainerService(Serializer);
			var arg = new DecodedPasswordArgument { ExamDate = date, RegionCode = 77, StationCode = 1234, SubjectCode = 2, ComputerPosition = 3 };

			Assert.Equal(1001, service.GetPasswordItem(keyPassword, arg).FirstEvvetiaNumber);
			var distribution = service.GetDistributionItem(keyPassword, arg).Single();
			Assert.Equal(new[] { 3, 2, 4 }, new[] { distribution.ComputerPosition, distribution.SkipDelta, distribution.EvvetiaNumbersCount });
			Assert.Equal(5000, service.GetReserveItem(keyPassword, arg).Single().FirstEvvetiaNumber);

			// With station 1235, every check number computed for 1234 fails, so no password item
			// or distribution is returned.
			arg.StationCode = 1235;
			Assert.Null(service.GetPasswordItem(keyPassword, arg));
			Assert.Empty(service.GetDistributionItem(keyPassword, arg));
		}

		[Fact]
		public void ZipCompress_WritesLogFoldersWithPassword()
		{
			// A GUID in the folder name keeps parallel or repeated runs apart.
			var root = Path.Combine(Path.GetTempPath(), "crypto-tests-" + Guid.NewGuid());
			var apiLogs = Path.Combine(root, "api");
			Directory.CreateDirectory(Path.Combine(apiLogs, "old"));
			File.WriteAllText(Path.Combine(root, "station.log"), "station");
			File.WriteAllText(Path.Combine(apiLogs, "old", "api.log"), "api");
			var zipPath = Path.Combine(root, "logs.zip");
			try
			{
				// The dictionary source puts a single file under a named archive folder; the
				// directory source copies a whole directory, with its subfolders, under its
				// folder.
				CompressFiles.ZipCompress(new CompressArgument
				{
					Output = new FileOutput(zipPath),
					InputSource = new MultiSourceInput(
						new DictionarySourceFileInput(new[] { Path.Combine(root, "station.log") }.ToDictionary(f => f, f => "ScanStation.Logs")),
						new FullDirectorySourceInput(new[] { apiLogs }.ToDictionary(d => d, d => "ScanApi.Logs"))),
					Password = "secret"
				});

				using (var zip = new ZipFile(zipPath))
				{
					// Entry names use forward slashes and keep the subfolder path, for example
					// old/api.log under ScanApi.Logs.
					Assert.Equal(new[] { "ScanApi.Logs/old/api.log", "ScanStation.Logs/station.log" }, zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));
					Assert.All(zip.Cast<ZipEntry>(), e => Assert.True(e.IsCrypted));
					// Without the password, reading an encrypted entry must throw.
					Assert.ThrowsAny<Exception>(() => new StreamReader(zip.GetInputStream(zip.GetEntry("ScanStation.Logs/station.log"))).ReadToEnd());
					zip.Password = "secret";
					Assert.Equal("station", new StreamReader(zip.GetInputStream(zip.GetEntry("ScanStation.Logs/station.log"))).ReadToEnd());
				}
			}
			finally
			{
				// The recursive delete also removes the zip written inside root.
				Directory.Delete(root, true);
			}
		}
	}
}
