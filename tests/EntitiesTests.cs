/*
 * Tests for the binary formats of print variants, listening files and packages, and for the
 * protocol serializer and the validator message tables. The files are written by EvvetiaFileWriter
 * and read back by the Creator classes. A variant is built in layers: metadata and body are joined
 * by Content, encrypted under a password with an output hash, then wrapped by Variant in a header.
 * Reading peels the layers in reverse: header, decryption with the stored hash, metadata split,
 * then the body parse. Each test instance works in its own temporary directory, which Dispose
 * removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Evvetia.Common.Infrastructure.Entities;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Creator;
using Evvetia.Creator.FullPackages;
using Evvetia.Creator.Package;
using Evvetia.Creator.ReadWriteCryptoEvvetia;
using Evvetia.Crypto.Rsa;
using Evvetia.Crypto.Rsa.Helpers;
using Evvetia.Entities.Entity;
using Evvetia.Entities.Packages;
using Evvetia.ProtocolEntities;
using Evvetia.ProtocolEntities.Acts;
using Evvetia.ProtocolEntities.Extensions;
using Evvetia.ProtocolEntities.Items;
using Evvetia.ProtocolEntities.Protocols;
using Evvetia.Serializer.Serializer;
using Evvetia.Serializer.Serializer.SerializeFormatters;
using Evvetia.ValidationMessage;
using Evvetia.ValidationMessage.Enums;
using Tests.Helpers;
using Xunit;

namespace Tests
{
	public class EntitiesTests : IDisposable
	{
		/// <summary>
		/// A fixed exam date lets the headers, metadata and report folder names be compared
		/// exactly.
		/// </summary>
		private static readonly DateTime ExamDate = new DateTime(2026, 5, 20);
		/// <summary>
		/// xUnit makes a new instance per fact, so each fact gets its own directory named with a
		/// fresh Guid.
		/// </summary>
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "EntitiesTests_" + Guid.NewGuid().ToString("N"));

		public EntitiesTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			// The recursive delete also removes the files and report subfolders the facts wrote.
			Directory.Delete(_dir, true);
		}

		/// <summary>
		/// Builds one encrypted print variant for region 50, subject 2 and ExamDate, carrying one
		/// blank-number entry. BarcodeAB is derived from the number, so "0101" gives "AB0101".
		/// </summary>
		private static byte[] EncryptedVariant(string password, string number, string barcodeR, byte[] pdf)
		{
			var meta = new Oge20MetaData
			{
				RegionCode = 50, ExamDate = ExamDate, VariantCode = "1", SubjectCode = 2,
				BlankR = new byte[] { 1 }, Blank1 = new byte[] { 2 }, CheckPage = new byte[] { 3 },
				BlankNumbers = new[] { new BlankNumbers { EvvetiaNumber = number, BarcodeR = barcodeR, BarcodeAB = "AB" + number } }
			};
			// The metadata string "<meta/>" travels beside the OGE 2.0 body and is split off again
			// by ReadEvvetiaWithMetadata.
			var plain = EvvetiaFileWriter.Content("<meta/>", EvvetiaFileWriter.Oge20(meta, pdf));
			// The hash produced here is stored in the variant header and must be passed back to
			// Decrypt together with the ciphertext.
			var encrypted = EvvetiaFileWriter.Encrypt(password, plain, out var hash);
			// The first argument selects which reader accepts the file: 1 is taken by
			// ReadFullPrintHeader, 2 by ReadFullListeningHeader, as
			// FilesThatAreNotPrintVariantsGiveNoHeader shows.
			return EvvetiaFileWriter.Variant(1, 50, 2, ExamDate, new[] { number }, hash, encrypted);
		}

		[Fact]
		public void DiscOfVariantsIsReadByIndexAndEachDecryptsToItsOgeVariant()
		{
			// Both variants use the password that SetPassword gives the crypto service below; a
			// different password would not let it decrypt them.
			File.WriteAllBytes(Path.Combine(_dir, "kim1.dat"), EncryptedVariant("пароль", "0101", "R1", new byte[] { 10 }));
			File.WriteAllBytes(Path.Combine(_dir, "kim2.dat"), EncryptedVariant("пароль", "0102", "R2", new byte[] { 20 }));
			File.WriteAllLines(Path.Combine(_dir, "index"), new[] { "kim1.dat", "kim2.dat" });

			var creator = new EvvetiaCreator();
			var crypto = new RsaCryptoService(new CryptoHelper());
			crypto.SetPassword("пароль");
			// The files are read in the order the index lists them, so read[0] is "0101" and
			// read[1] is "0102".
			var read = File.ReadAllLines(Path.Combine(_dir, "index"))
				.Select(name => creator.ReadFullPrintHeader(new FileInfo(Path.Combine(_dir, name)))).ToList();

			Assert.Equal(new[] { "0101", "0102" }, read.Select(c => c.EvvetiaHeader.EvvetiaNumbers.Single().EvvetiaNumber));
			Assert.All(read, c => Assert.Equal(50, ((CryptoEvvetiaHeader)c).EvvetiaHeader.Region));
			Assert.Equal(ExamDate, read[0].EvvetiaHeader.ExamDate);

			var second = read[1];
			// Only the header was read so far; decryption uses the ciphertext and the original
			// hash that ReadFullPrintHeader extracted.
			var plain = crypto.Decrypt(second.EncryptedEvvetia.ToArray(), second.OriginalHash.ToArray());
			var content = new CryptoEvvetiaCreator().ReadEvvetiaWithMetadata<object>(plain, out var metadata);
			var variant = creator.ReadOge20Evvetia(content);

			Assert.Equal("<meta/>", metadata);
			Assert.Equal(new byte[] { 20 }, variant.Evvetia);
			Assert.Equal(2, variant.MetaData.SubjectCode);
			Assert.Equal(new byte[] { 1 }, variant.MetaData.BlankR);
			// Blank2 and BarcodeC were never set in the metadata, so null shows that unset fields
			// come back as null and not as empty values.
			Assert.Null(variant.MetaData.Blank2);
			Assert.Equal("R2", variant.MetaData.BlankNumbers.Single(b => b.EvvetiaNumber == "0102").BarcodeR);
			Assert.Null(variant.MetaData.BlankNumbers[0].BarcodeC);
		}

		[Fact]
		public void ListeningFileGivesItsHeaderAndAudio()
		{
			// Voice packs named audio files; the first entry read back must keep both its name and
			// its bytes.
			var wav = EvvetiaFileWriter.Voice(Tuple.Create("task1.wav", new byte[] { 7, 8 }), Tuple.Create("task2.wav", new byte[] { 9 }));
			// The listening content is wrapped by Content but not encrypted, so it is read
			// straight from EncryptedEvvetia with no Decrypt step.
			var file = EvvetiaFileWriter.Variant(2, 77, 9, ExamDate, new string[0], new byte[16], EvvetiaFileWriter.Content(null, wav));
			var creator = new EvvetiaCreator();

			// This overload reads from a byte array with a file name instead of from a FileInfo.
			var listening = creator.ReadFullListeningHeader(file, "listening.dat");
			var voice = creator.ReadEvvetia(new CryptoEvvetiaCreator().ReadEvvetiaWithMetadata<object>(listening.EncryptedEvvetia, out var metadata));

			Assert.Equal(77, listening.EvvetiaHeader.Region);
			Assert.Equal(9, listening.EvvetiaHeader.SubjectCode);
			// Content was given null metadata, and it comes back null, not as an empty string.
			Assert.Null(metadata);
			Assert.Equal("task1.wav", voice.VoiceEvvetiaWav.First().Name);
			Assert.Equal(new byte[] { 7, 8 }, voice.VoiceEvvetiaWav.First().Data);
		}

		[Fact]
		public void FilesThatAreNotPrintVariantsGiveNoHeader()
		{
			var creator = new EvvetiaCreator();
			// Both files have valid headers of the wrong kind for the reader each is passed to;
			// the header readers answer with null rather than throwing.
			var listening = EvvetiaFileWriter.Variant(2, 77, 9, ExamDate, new string[0], new byte[16], new byte[32]);
			var print = EvvetiaFileWriter.Variant(1, 77, 9, ExamDate, new[] { "0101" }, new byte[16], new byte[32]);

			Assert.Null(creator.ReadFullPrintHeader(listening, "a.dat"));
			Assert.Null(creator.ReadFullListeningHeader(print, "b.dat"));
			// A file cut short by five bytes also gives null.
			Assert.Null(creator.ReadFullPrintHeader(print.Take(print.Length - 5).ToArray(), "cut.dat"));
			Assert.Null(creator.ReadFullPrintHeader(Encoding.ASCII.GetBytes("not a variant"), "c.txt"));
			// A missing file gives null too.
			Assert.Null(creator.ReadFullPrintHeader(new FileInfo(Path.Combine(_dir, "missing.dat"))));
			// ReadOge20Evvetia throws InvalidDataException on input that is not an OGE 2.0 body,
			// unlike the header readers.
			Assert.Throws<InvalidDataException>(() => creator.ReadOge20Evvetia(print));
		}

		[Fact]
		public void PackageIsReadWholeOrByItsMetadata()
		{
			var path = Path.Combine(_dir, "pack.dat");
			File.WriteAllBytes(path, EvvetiaFileWriter.Package(
				new PackageMetadata { RegionCode = 50, SubjectCode = 2, ExamDate = ExamDate, PackageType = PackageType.Replacement, PackageNumber = "P-7" },
				new PackageEvvetia { FileName = "kim1.dat", Evvetia = new byte[] { 1 } },
				new PackageEvvetia { FileName = "kim2.dat", Evvetia = new byte[] { 2 } }));

			IPackageCreator creator = new PackageCreator();
			EvvetiaPackage package;
			// Each read consumes its stream, so the metadata read opens the file a second time.
			using (var stream = File.OpenRead(path))
				package = creator.ReadEvvetiaPackage(stream);
			PackageMetadata metadata;
			using (var stream = File.OpenRead(path))
				metadata = new PackageCreator().ReadMetadataPackage(stream, false);

			Assert.Equal(new[] { "kim1.dat", "kim2.dat" }, package.PackageEvvetia.Select(p => p.FileName));
			Assert.Equal(new byte[] { 2 }, package.PackageEvvetia.Last().Evvetia);
			Assert.Equal("P-7", metadata.PackageNumber);
			Assert.Equal(PackageType.Replacement, metadata.PackageType);
			// EvvetiaCount is not set by the test; it comes out as 2 because the package holds two
			// entries.
			Assert.Equal(2, metadata.EvvetiaCount);
			// A Content blob is not a package, so ReadMetadataPackage returns null.
			Assert.Null(new PackageCreator().ReadMetadataPackage(new MemoryStream(EvvetiaFileWriter.Content("x", new byte[1])), false));
		}

		[Fact]
		public void FullPackageGivesMetadataAndPackagesOfTheAskedTypeAndPositions()
		{
			var first = Guid.NewGuid();
			// The packages are given as (id, position, type, entries). Positions 1 and 2 are
			// available for printing; position 3 is a replacement with no entries.
			var file = EvvetiaFileWriter.FullPackage(50, 2, ExamDate, new[] { "0101", "0102", "0103" },
				Tuple.Create(first, 1, PackageType.AvalibleForPrinting, new[] { new PackageEvvetia { FileName = "kim1.dat", Evvetia = new byte[] { 1 } } }),
				Tuple.Create(Guid.NewGuid(), 2, PackageType.AvalibleForPrinting, new[] { new PackageEvvetia { FileName = "kim2.dat", Evvetia = new byte[] { 2 } } }),
				Tuple.Create(Guid.NewGuid(), 3, PackageType.Replacement, new PackageEvvetia[0]));
			var path = Path.Combine(_dir, "full.dat");
			File.WriteAllBytes(path, file);
			IFullPackageCreator creator = new FullPackageCreator();

			var metadata = new PackageCreator().ReadFullPackageMetadata(path);
			// Filtering by AvalibleForPrinting yields positions 1 and 2 and skips the replacement
			// at 3.
			var all = creator.ReadEvvetiaPackageFromFullPackage(path, PackageType.AvalibleForPrinting).ToList();
			// Asking for positions 2 and 3 under AvalibleForPrinting gives only 2, because 3 has
			// the other type.
			var onlySecond = new PackageCreator().ReadEvvetiaPackageFromFullPackage(path, PackageType.AvalibleForPrinting, new[] { 2, 3 }).ToList();

			Assert.Equal(new[] { "0101", "0102", "0103" }, metadata.EvvetiaNumbers);
			Assert.Equal(3, metadata.PackageCount);
			Assert.Equal(ExamDate, metadata.ExamDate);
			// The MD5 covers everything after the header: 4 + 4 + 4 + 8 + 4 = 24 bytes plus three
			// 6-byte entries of 1 + 1 + 4, so the data starts at offset 42.
			var dataStart = 4 + 4 + 4 + 8 + 4 + 3 * (1 + 1 + 4);
			using (var md5 = MD5.Create())
				Assert.Equal(BitConverter.ToString(md5.ComputeHash(file, dataStart, file.Length - dataStart)).Replace("-", ""), metadata.Md5Hash);
			Assert.Equal(new[] { 1, 2 }, all.Select(p => p.Item2));
			Assert.Equal(first, all[0].Item1);
			Assert.Equal("kim1.dat", all[0].Item3.Single().FileName);
			Assert.Equal(2, onlySecond.Single().Item2);
			// An empty list of positions selects nothing.
			Assert.Empty(new PackageCreator().ReadEvvetiaPackageFromFullPackage(path, PackageType.AvalibleForPrinting, Enumerable.Empty<int>()));
			// A missing full package gives null metadata.
			Assert.Null(new PackageCreator().ReadFullPackageMetadata(Path.Combine(_dir, "missing.dat")));
		}

		[Fact]
		public async Task PrintJournalSavedByTheStationIsReadBackByTheScanner()
		{
			// The same serializer and formatter are used to write and to read, as on the station
			// and the scanner side.
			var serializer = new CryptoSerializer(new SerializeFormatterOge());
			var protocol = new PrintProtocol
			{
				RegionCode = 50, StationCode = 1234, AuditoryCode = 12, PositionNumber = 3, SubjectCode = 2, ExamDate = ExamDate,
				Reason = EndExamReason.GosExamEnd, NoScanReason = NoScanReason.None, ComputerInfo = new ComputerInfo { ComputerName = "PC" },
				ReservePacks = new List<ReservePack> { new ReservePack { Name = "pack.dat", LoadDate = ExamDate } },
				Printed = new[] { new StationPrintEndPrintedKims { Name = "0101", PrintStatus = PrintDocumentStatus.Success } }
			};
			// The report is saved where the protocol itself says: its report folder and report
			// name under the working directory.
			var path = Path.Combine(_dir, protocol.GetReportFolder(), protocol.GetReportName());
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, serializer.Serialize(protocol));

			PrintProtocol read;
			using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
				read = await serializer.DeserializeAsync<PrintProtocol>(fs);

			// The report folder is PPE_Export with a subfolder of region, station and exam date in
			// yyyyMMdd form.
			Assert.Equal(Path.Combine("PPE_Export", "50_1234_20260520"), protocol.GetReportFolder());
			Assert.Equal(EndExamReason.GosExamEnd, read.Reason);
			Assert.Equal(ExamDate, read.ExamDate);
			Assert.Equal("0101", read.Printed.Single(p => p.PrintStatus == PrintDocumentStatus.Success).Name);
			Assert.Equal("pack.dat", read.ReservePacks.Single().Name);
			Assert.Equal("PC", read.ComputerInfo.ComputerName);
		}

		[Fact]
		public void ScannerActSavedAsActReportKeepsItsKind()
		{
			var serializer = new CryptoSerializer(new SerializeFormatterOge());
			// The act is held as the base type ActReport, and Deserialize is also asked for
			// ActReport.
			ActReport act = new ActScannerReport
			{
				RegionCode = 50, StationCode = 1234, ExamDate = ExamDate, CertificateInfo = new CertificateInfo { RegNumber = "R-1" },
				ScanSessions = new List<ScanSessionInfo> { new ScanSessionInfo { AuditoryCode = "TestScan", Barcodes = new List<BarcodeInfo> { new BarcodeInfo { EanCode = "123" } } } }
			};

			// The result is still an ActScannerReport, so the serializer keeps the runtime type,
			// and the report name it derives is unchanged.
			var read = Assert.IsType<ActScannerReport>(serializer.Deserialize<ActReport>(serializer.Serialize(act)));

			Assert.Equal("R-1", read.CertificateInfo.RegNumber);
			Assert.Equal("123", read.ScanSessions.Single().Barcodes.Single().EanCode);
			Assert.Equal(act.GetReportName(), read.GetReportName());
		}

		[Fact]
		public void ValidatorMessagesComeFromTheTableOfTheExamType()
		{
			try
			{
				// Null selects the default table, whose code 303 text contains "ЕГЭ".
				EvvetiaValidatorMessage.InitValidatorMessage(null);
				var region = EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaWrongRegion);
				// Looking up by the enum value and by the number 304 returns the same instance.
				Assert.Same(region, EvvetiaValidatorMessage.GetByCode(304));
				Assert.StartsWith("Код ошибки 304.", region.ToString());
				Assert.Equal(CheckRuleResult.Warning, EvvetiaValidatorMessage.GetByCode(104).CheckResult);
				Assert.Equal(ValidatorMessageTypes.Error_DifferentStation, EvvetiaValidatorMessage.GetByCode(105).MessageType);
				Assert.Contains("ЕГЭ", EvvetiaValidatorMessage.GetByCode(303).ToString());
				// A code missing from the table throws instead of returning null.
				Assert.Throws<KeyNotFoundException>(() => EvvetiaValidatorMessage.GetByCode(999));

				// The OGE 2.0 initializer replaces the table, so codes 303 and 305 now carry "ОГЭ"
				// texts.
				EvvetiaValidatorMessage.InitValidatorMessage(new EvvetiaValidatorMessageOge20Initializer());
				Assert.Contains("ОГЭ", EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaExamDate).ToString());
				Assert.Contains("ОГЭ", EvvetiaValidatorMessage.GetByCode(305).ToString());
			}
			finally
			{
				// The table is static and used by every later test in the process, so the default
				// is put back even after a failed assertion.
				EvvetiaValidatorMessage.InitValidatorMessage(null);
			}
		}
	}
}
