/*
 * Tests the scan station's services against a real scan database. ScanDbFixture drops and reseeds
 * that database once, and every test in the class shares it. Because rows written by one test stay
 * visible to the next, the tests keep apart by giving each exam a new Guid. Some tests call a
 * service with its storage. Others feed small local stubs for configuration, barcode linking and
 * blank geometry, or build entities in memory, and then check the flags, counts, orderings and
 * names the services derive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using AutoMapper;
using BarCodesUtils;
using Dynamsoft.Barcode;
using Evvetia.Common.Configurations;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.ProtocolEntities.Protocols;
using Evvetia.Serializer.Serializer;
using Evvetia.Serializer.Serializer.SerializeFormatters;
using Evvetia.ValidationMessage.Enums;
using Scanner.BarcodeReader;
using Scanner.Core.DbModel;
using Scanner.Engine.Core;
using Scanner.Engine.Data;
using Scanner.Engine.DbInitializer;
using Scanner.Engine.Dto;
using Scanner.Engine.Enums;
using Scanner.Engine.Extensions;
using Scanner.Engine.Mappings;
using Scanner.Engine.Services;
using Scheduler;
using Scheduler.Core;
using Scheduler.Core.Enums;
using Scheduler.Oge;
using VerificationBlanksGeometry.Services;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Creates the scan database once (MariaDB, see App.config) from the OGE schedule.
	/// </summary>
	public class ScanDbFixture
	{
		// AddMaps would look at every type of Scanner.Engine, and those holding WPF types do not load
		// under Mono: the profiles are taken from the Mappings namespace.
		public readonly IMapper Mapper = new MapperConfiguration(c => c.AddProfiles(typeof(SchedulerProfile).Assembly.GetTypes()
			.Where(t => t.Namespace == typeof(SchedulerProfile).Namespace && typeof(Profile).IsAssignableFrom(t))
			.Select(t => (Profile)Activator.CreateInstance(t, true)))).CreateMapper();
		/// <summary>
		/// Logger, schedule and mapper are handed to every service the tests build, so all of them
		/// see the same configuration.
		/// </summary>
		public readonly ILogger Logger = new Logger.Logger.Logger();
		/// <summary>
		/// The OGE schedule both seeds the database and supplies the expected counts in the seeding
		/// test.
		/// </summary>
		public readonly IScheduleManager Schedule = new ScheduleManager(new RegionSourceOge(), new WaveSourceOge(), new SubjectSourceOge(), new ExamSourceOge());
		public readonly ScanDbWrapper Db = new ScanDbWrapper();

		public ScanDbFixture()
		{
			// Dropping an existing database first makes each run start empty, so the seeded row
			// counts equal the schedule's lists exactly.
			using (var c = new ScanDb())
			{
				if (c.Database.Exists())
					c.Database.Delete();
			}
			// Seeds regions, subjects, waves and exams from Schedule; the seeding test repeats
			// this call to check a second run.
			new ScanDbInitializer(Schedule, Mapper, Logger).InitializeDatabase(new ScanDb());
		}
	}

	/// <summary>
	/// IClassFixture makes xUnit build one ScanDbFixture for this class and pass that same instance
	/// to every test.
	/// </summary>
	public class ScannerTests : IClassFixture<ScanDbFixture>
	{
		private readonly ScanDbFixture _fixture;

		public ScannerTests(ScanDbFixture fixture)
		{
			_fixture = fixture;
		}

		/// <summary>
		/// Each call makes a new exam id, so the checklist and certificate records of one test are
		/// never those of another; subject code 2 matches the default subject of Sheet and Qr.
		/// </summary>
		private static ExamView Exam(BlankSetType blankSetType = BlankSetType.Full) => new ExamView
		{
			Id = Guid.NewGuid(),
			ExamDate = new DateTime(2027, 5, 20),
			Subject = new Subject { Id = 2, Code = 2, Name = "Русский язык", BlankSetType = blankSetType }
		};

		[Fact]
		public void ScanDbHoldsTheScheduleAndASecondRunAddsOnlyMissingRows()
		{
			// Sums four tables so one number can be compared with the four schedule lists added
			// together.
			int Count() => _fixture.Db.Execute(c => c.Regions.Count() + c.Subjects.Count() + c.Waves.Count() + c.Schedules.Count());
			var expected = _fixture.Schedule.GetRegions().Count + _fixture.Schedule.GetSubjects().Count + _fixture.Schedule.GetWaves().Count + _fixture.Schedule.GetExams().Count;
			Assert.Equal(expected, Count());
			Assert.Equal("Москва", _fixture.Db.Execute(c => c.Regions.Find(77).Name));

			// Deleting region 77 and the earliest exam row leaves a partly filled database for the
			// second initialization.
			_fixture.Db.Execute(c =>
			{
				c.Regions.Remove(c.Regions.Find(77));
				c.Schedules.Remove(c.Schedules.OrderBy(s => s.Date).First());
				c.SaveChanges();
			});
			new ScanDbInitializer(_fixture.Schedule, _fixture.Mapper, _fixture.Logger).InitializeDatabase(new ScanDb());

			// Equal totals show the second run added back only the two deleted rows: duplicates
			// would push the count above expected, and skipped rows would leave it below.
			Assert.Equal(expected, Count());
			Assert.Equal("Москва", _fixture.Db.Execute(c => c.Regions.Find(77).Name));
		}

		[Fact]
		public void CheckListIsCreatedSetAndResetWithItsCalibrationFlag()
		{
			var exam = Exam();
			var service = new CheckRequirementsService(_fixture.Db, _fixture.Logger, _fixture.Mapper);
			// LoadCheckList creates the checklist of a new exam, and its scanner name starts
			// unset.
			Assert.Null(service.LoadCheckList(exam).Result.ScannerName);

			service.SetScanner(exam, "Scanner 1").Wait();
			service.SetScannerCalibrationState(exam, true).Wait();
			service.SetTestScanCompleted(exam, true).Wait();
			// The setters all work on the same exam id, and the last one returns the whole list,
			// so the tuple shows that no later setter cleared an earlier flag.
			var set = service.SetProtocolSaved(exam, true).Result;
			Assert.Equal(("Scanner 1", true, true, true), (set.ScannerName, set.ScannerCalibrationCompleted, set.TestScanCompleted, set.ProtocolSaved));

			// The exam has no test room: the reset of the checklist alone is committed.
			service.ResetTestScan(exam).Wait();
			// GetCheckList reads the stored row by id, so it shows what ResetTestScan committed
			// rather than an object in memory.
			Assert.Null(service.GetCheckList(exam.Id).Result.TestScanCompleted);
			// The test scan is set again so the next reset can show it being cleared along with
			// the calibration.
			service.SetTestScanCompleted(exam, true).Wait();

			// The calibration is cleared with the test scan.
			var reset = service.ResetScannerCalibrationState(exam).Result;
			var stored = service.GetCheckList(exam.Id).Result;
			// Only the scanner name survives; calibration, test scan and protocol flags go back to
			// null, which is the unset state rather than false.
			Assert.Equal("Scanner 1", stored.ScannerName);
			Assert.Null(stored.ScannerCalibrationCompleted);
			Assert.Null(stored.TestScanCompleted);
			Assert.Null(stored.ProtocolSaved);
			Assert.Null(reset.ScannerCalibrationCompleted);
		}

		// Self-signed certificate "CN=Scan Test" (DER).
		private const string Certificate = "MIICBjCCAW+gAwIBAgIUEb0Z0hWDvd9ZH0C2r3LF5labnIIwDQYJKoZIhvcNAQELBQAwFDESMBAGA1UEAwwJU2NhbiBUZXN0MCAXDTI2MTIxODEzNDUxNloYDzIxMjYxMTI0MTM0NTE2WjAUMRIwEAYDVQQDDAlTY2FuIFRlc3QwgZ8wDQYJKoZIhvcNAQEBBQADgY0AMIGJAoGBANvXNHySXhtMsEGBJ90BeYwIX4a8vOm07h0unMEinxaXcQTMVM1Ac+HkPHLfIUp1wBPYjbALd3ZA+FQojZPIlGtE1EYNppsSQNqCRo37YqsmQuNJw4LJW4R5DNYCMDXO/J6+hJILhExrNS93XVrFP+uxnnZ8P6kD4kpU2HO2trStAgMBAAGjUzBRMB0GA1UdDgQWBBQjuuP/3rHf1HHvqrAYRga+XF4kJTAfBgNVHSMEGDAWgBQjuuP/3rHf1HHvqrAYRga+XF4kJTAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA4GBADP7LfBhPeu7th+yzYrhV4u52WweiLzYr3ZX/0mG+6HvBiRB9Opx44neNUbjLqYIM27zSz9xeGHFu7DSQXW9TNENdbY+8MJ26JbBCrJtFOLRC4GtXHsvyBcw6fvkr4Cpn2YV20tIPkr4SPJO9mld/J/fP5yzRkiAvJvaVH+fcQVU";

		[Fact]
		public void CertificatePackageIsLoadedFromAFileAndReadBack()
		{
			var exam = Exam();
			// The checklist must exist before Save, because the test expects Save to set
			// CertificatePackageLoaded on it.
			new CheckRequirementsService(_fixture.Db, _fixture.Logger, _fixture.Mapper).LoadCheckList(exam).Wait();
			// A new temporary directory makes the zip hold just the one certificate file.
			var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
			File.WriteAllBytes(Path.Combine(dir, "scan.cer"), Convert.FromBase64String(Certificate));
			// The name starts with 77: saving with a region-77 station succeeds and saving with
			// region 50 throws, so the test expects the package to match the station's region.
			var file = Path.Combine(Path.GetTempPath(), "77_certificates.zip");
			// CreateFromDirectory throws if the target exists; File.Delete does nothing when the
			// file is absent.
			File.Delete(file);
			ZipFile.CreateFromDirectory(dir, file);
			var service = new CertificateService(_fixture.Db, _fixture.Logger, _fixture.Mapper);

			var saved = service.Save(file, new Station { Region = 77 }, exam.Id);
			var read = service.Get().Result;

			string md5;
			// The MD5 of the zip's bytes is formatted as hex without dashes, and it is compared
			// ignoring case.
			using (var hash = MD5.Create())
				md5 = BitConverter.ToString(hash.ComputeHash(File.ReadAllBytes(file))).Replace("-", "");
			Assert.Equal(md5, saved.Md5, StringComparer.OrdinalIgnoreCase);
			Assert.Equal(saved.Md5, read.Md5);
			// Exactly one certificate is read back from the stored package.
			Assert.Equal("CN=Scan Test", read.Certificates.Single().Certificate2.Subject);
			Assert.NotNull(read.PackageDateTime);
			Assert.True(new CheckRequirementsService(_fixture.Db, _fixture.Logger, _fixture.Mapper).GetCheckList(exam.Id).Result.CertificatePackageLoaded);
			Assert.Throws<InvalidOperationException>(() => service.Save(file, new Station { Region = 50 }, exam.Id));
			// The refused file leaves the stored package as it was.
			Assert.Equal(saved.Md5, service.Get().Result.Md5);
			Assert.True(new CheckRequirementsService(_fixture.Db, _fixture.Logger, _fixture.Mapper).GetCheckList(exam.Id).Result.CertificatePackageLoaded);
		}

		[Fact]
		public void PasswordsOfAnExamDateAreAddedCheckedAndDeleted()
		{
			var date = new DateTime(2027, 6, 3);
			var service = new KeyPasswordService(_fixture.Logger, _fixture.Db, _fixture.Mapper);
			// The password is stored as typed in lower case.
			service.SetPassword(date, "ab12cd").Wait();

			// The lookup ignores case but is tied to the date: the same password one day later is
			// not found.
			Assert.True(service.HasPassword(date, "AB12cd").Result);
			Assert.False(service.HasPassword(date.AddDays(1), "ab12cd").Result);
			var stored = service.GetPasswords(date).Result.Single();
			// The stored value is upper-cased: "ab12cd" becomes "AB12CD".
			Assert.Equal("AB12CD", stored.Pass);

			// Deleting by id removes the date's only password, which leaves its list empty.
			service.Delete(stored.Id).Wait();
			Assert.Empty(service.GetPasswords(date).Result);
		}

		[Fact]
		public void StaffRoomReportsOnlyItsOwnNotificationCodes()
		{
			// StationMode is static, so this value stays set for any test that runs after this
			// one.
			ScanService.StationMode = StationMode.Kind4;
			// A staff room with no vedomost, 2 blanks, 1 bad-format sheet without comment and 5
			// unknown sheets.
			var auditory = new Auditory
			{
				Code = ScanConstants.StaffCode,
				Statistic = new AuditoryStatistic { Vedomost = 0, Blanks = 2, BadFormatWithoutComment = 1, Unknown = 5 }
			};
			// The checklist is built first and the report is then made from it; only codes 2, 9
			// and 15 are reported, in that order.
			var report = new StaffNotifications { Auditory = auditory, BlankSetType = BlankSetType.Gve10 }.BuildCheckList().BuildReport().ToList();

			Assert.Equal(new List<NotificationCode> { NotificationCode.Code2, NotificationCode.Code9, NotificationCode.Code15 }, report.Select(n => n.Code).ToList());
			Assert.Equal(NotificationState.Forrbidden, report[0].State);
			Assert.EndsWith("(Экспорт запрещен)", report[0].Message);
			Assert.Equal(NotificationState.Warning, report[1].State);
		}

		/// <summary>
		/// Builds a blank's QR payload; the room defaults to 34, the room code the scan-record test
		/// uses, and the subject can be changed to make a QR of another subject.
		/// </summary>
		private static string Qr(string barcode, int subject, int room = 34) => QrCodeGenerator.GetBlankQrData(new QrCodeParam
		{
			Barcode = barcode,
			BarcodeC = "0000000000000",
			RegionCode = 7,
			StationCode = 12,
			AuditoriumCode = room,
			PositionNumber = 5,
			SubjectCode = subject,
			examType = ExamType.Oge,
			TmeGeneration = new DateTime(2027, 5, 20, 9, 0, 0),
			ComputerUniqueHash = "HASH1"
		});

		/// <summary>
		/// Builds an unsaved Scan with a new id; the subject defaults to 2, the subject of Exam().
		/// </summary>
		private static Scan Sheet(BlankBarcodeType type, string qr = null, FormStationCodes subType = FormStationCodes.Undefined, int subject = 2) =>
			new Scan { Id = Guid.NewGuid(), BlankType = type, BlankSubType = subType, QrCode = qr, SubjectCode = subject };

		[Fact]
		public void TestScanTreeIsGreenForAFullSetAndRedForAnotherSubject()
		{
			// Region 7 and PPE 12 match the RegionCode and StationCode that Qr writes.
			var station = new Station { Region = 7, Ppe = 12 };
			// The two blank types a room must hold for its set to count as full.
			var mandatory = new List<BlankType>
			{
				new BlankType { Type = BlankBarcodeType.Answers1 },
				new BlankType { Type = BlankBarcodeType.Answers2Sheet1 }
			};
			var scans = new List<Scan>
			{
				Sheet(BlankBarcodeType.Answers1, Qr("1000000000011", 2)),
				Sheet(BlankBarcodeType.Answers2Sheet1, Qr("1000000000022", 2)),
				Sheet(BlankBarcodeType.PpeForm, subType: FormStationCodes.Var5),
				// An unrecognised sheet (type None) belongs to no room, whatever its QR says.
				Sheet(BlankBarcodeType.None, Qr("1000000000044", 2, 35))
			};
			var service = new BaseTestScanService(null);

			var good = service.GetStatistic(station, Exam(), scans, mandatory);
			// Only room 34 is counted: the PPE form carries no QR, and the unrecognised sheet with
			// room 35 is excluded.
			Assert.Equal(1, good.AuditoryCount);
			Assert.Equal(new List<CheckRuleResult> { CheckRuleResult.Green, CheckRuleResult.Green }, good.Roots.Select(r => r.State).ToList());

			// An Answers1 sheet of subject 5 in the same room turns the second root red and adds a
			// node counting one sheet of another subject.
			scans.Add(Sheet(BlankBarcodeType.Answers1, Qr("1000000000033", 5), subject: 5));
			var bad = service.GetStatistic(station, Exam(), scans, mandatory);
			Assert.Equal(new List<CheckRuleResult> { CheckRuleResult.Green, CheckRuleResult.Red }, bad.Roots.Select(r => r.State).ToList());
			Assert.Contains(bad.Roots[1].Nodes, n => n.Name == "Другой предмет: 1" && n.State == CheckRuleResult.Red);
		}

		/// <summary>
		/// The smallest configuration that describes an OGE scan station, with the default
		/// encryption type.
		/// </summary>
		private class OgeConfiguration : ConfigurationServiceBase
		{
			public override App Application => App.ScanStation;
			public override ExamType ExamType => ExamType.Oge;
			public override EncryptionType EncryptionType => default;
		}

		private class LinkParser : IBarcodeParser
		{
			/// <summary>
			/// Takes the first 13 characters of the QR payload as the linked barcode; a null QR
			/// gives null, and a payload shorter than 13 characters throws.
			/// </summary>
			public string GetLinkedBarcode(string qrCode) => qrCode?.Substring(0, 13);
		}

		/// <summary>
		/// Returns Valid whatever the blank, form or image, so each test decides the result of the
		/// marker check.
		/// </summary>
		private class Geometry : IBlankPointsService
		{
			public bool Valid;
			public bool Validate(BlankBarcodeType blankType, FormStationCodes formCode, byte[] image) => Valid;
		}

		[Fact]
		public void ScanRecordTakesTypeFromDataMatrixAndFlagsQrOfAnotherSubjectAndBadMarkers()
		{
			var image = new byte[] { 1, 2, 3, 4, 5 };
			// Two results for one image: a DataMatrix giving type and barcode, and a result with a
			// raw format value whose data is a QR of subject 4.
			var barcodes = new List<BarcodeImagingResult>
			{
				new BarcodeImagingResult { BarcodeFormat = BarcodeFormat.DataMatrix, Barcode = "2000000000017", BarcodeType = BlankBarcodeType.Answers1 },
				new BarcodeImagingResult { BarcodeFormat = (BarcodeFormat)0x04000000, Barcode = Qr("2000000000017", 4), BarcodeType = BlankBarcodeType.Answers1 }
			};
			// Valid = false makes the geometry check fail for this scan.
			var service = new ScanCreatorService(new OgeConfiguration(), new LinkParser(), new Geometry { Valid = false });
			var auditory = new Auditory { Id = Guid.NewGuid(), Code = 34 };

			var scan = service.CreateScan(auditory, 2, image, barcodes, new DateTime(2027, 5, 20, 10, 0, 0));

			// Type and barcode come from the DataMatrix, and the subject is 4 from the QR, even
			// though 2 is passed in.
			Assert.Equal((BlankBarcodeType.Answers1, "2000000000017", 4), (scan.BlankType, scan.Barcode, scan.SubjectCode));
			// The QR of another subject shows up as corrupted QR data and the failed geometry as
			// bad marker position, combined as flags.
			Assert.Equal(BadFormatType.CorruptedDataQR | BadFormatType.BadGraphicMarkersPosition, scan.BadFormatType);
			Assert.True(scan.IsBadFormat);
			Assert.Equal(auditory.Id, scan.AuditoryId);
			Assert.Equal("2000000000017", scan.LinkedBarcode);
			Assert.Equal(image, scan.Image.Data);
			using (var md5 = MD5.Create())
				Assert.Equal(BitConverter.ToString(md5.ComputeHash(image)).Replace("-", "").ToLowerInvariant(), scan.Image.Md5Hash.ToLowerInvariant());
		}

		[Fact]
		public void JournalOfAnotherExamIsSkippedAndAnEmptyJournalIsNoFormatError()
		{
			var station = new Station { Region = 7, Ppe = 12 };
			var exam = Exam();
			// The same serializer writes both files and is given to JournalService, so the files
			// use the format it reads.
			var serializer = new CryptoSerializer(new SerializeFormatterOge());
			var other = Path.GetTempFileName();
			var empty = Path.GetTempFileName();
			// The date is one day after the exam, while region, station and subject all match.
			File.WriteAllBytes(other, serializer.Serialize(new PrintProtocol { ExamDate = exam.ExamDate.AddDays(1), RegionCode = 7, StationCode = 12, SubjectCode = 2 }));
			// A serialized null protocol stands for an empty journal file.
			File.WriteAllBytes(empty, serializer.Serialize<PrintProtocol>(null));

			var service = new JournalService(null, null, serializer, _fixture.Db, _fixture.Mapper, _fixture.Logger);
			var result = service.LoadJournalAsync(station, exam, new List<string> { other, empty }).Result;

			Assert.True(result.HasWrongExam);
			Assert.False(result.HasWrongFormat);
			// Neither file loads: the other exam's date sets HasWrongExam, and the empty file sets
			// no format error, so the result is Failed with 2 files seen and 0 loaded.
			Assert.Equal((CheckRuleResult.Failed, 2, 0), (result.Result, result.TotalFiles, result.LoadedFiles));
			// A file that cannot be opened is flagged alone; the file after it is still read.
			var withMissing = service.LoadJournalAsync(station, exam, new List<string> { other + ".missing", other }).Result;
			Assert.Equal((true, true), (withMissing.HasWrongFormat, withMissing.HasWrongExam));
		}

		[Fact]
		public void Bo2SheetsFollowTheirLinkedSheetInScanOrder()
		{
			// A sheet without a link is an Answers1 blank; with a link it is a Mash1204 sheet tied
			// to that barcode.
			Scan Blank(int number, string barcode, string linked = null) => new Scan
			{
				BlankNumber = number,
				BlankType = linked == null ? BlankBarcodeType.Answers1 : BlankBarcodeType.Mash1204,
				Barcode = barcode,
				LinkedBarcode = linked
			};
			// A (number 1) and B (2) are the main sheets; x1 (5) and x2 (6) link to A; y (7) links
			// to Z, which is absent, so the order is A, x1, x2, B and then y at the end.
			var scans = new List<Scan> { Blank(2, "B"), Blank(5, "x1", "A"), Blank(1, "A"), Blank(6, "x2", "A"), Blank(7, "y", "Z") };

			Assert.Equal(new[] { "A", "x1", "x2", "B", "y" }, scans.SortBo2().Select(s => s.Barcode));
		}

		[Fact]
		public void RoomTotalsCountNotFullWorks()
		{
			// NotFullMash is 10 in each room, so a total of 3 rather than 23 shows that only
			// NotFullWorks (1 + 2) is summed.
			AuditoryStatistic Statistic(int works) => new AuditoryStatistic { NotFullWorks = works, NotFullMash = 10 };
			var summary = new AuditorySummary(new[] { new Auditory { Statistic = Statistic(1) }, new Auditory { Statistic = Statistic(2) } });

			Assert.Equal(3, summary.TotalNotFullWorks);
		}

		/// <summary>
		/// Exposes the two protected file-name methods; all twelve constructor arguments are null,
		/// and both methods still run.
		/// </summary>
		private class ProtocolNames : ReportService
		{
			public ProtocolNames() : base(null, null, null, null, null, null, null, null, null, null, null, null)
			{
			}

			public string[] Get(Station station, ExamView exam) =>
				new[] { GetTechReadyProtocolFileName(station, exam, ""), GetEndExamProtocolFileName(station, exam, "") };
		}

		[Fact]
		public void ProtocolFileNamesTakeUpToThreeLettersOfTheSubject()
		{
			var station = new Station { Region = 7, Ppe = 12, ComputerNumber = 3 };
			var exam = Exam();
			// A two-letter name is taken whole and upper-cased as "ГМ"; region 7 becomes 07, PPE
			// 12 becomes 0012 and computer 3 becomes 003.
			exam.Subject.Name = "Гм";

			Assert.Equal(new[] { "PROTOCOL_SCAN_EGE_07_0012_20270520_02-ГМ_003.pdf", "PROTOCOL_SCAN_END_EGE_07_0012_20270520_02-ГМ_003.pdf" },
				new ProtocolNames().Get(station, exam));
		}
	}
}
