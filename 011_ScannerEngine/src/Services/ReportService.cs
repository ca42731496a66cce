/*
 * Builds the files a scanning station writes for an exam: a technical-readiness act and PDF
 * protocol, a PDF of notifications, end-of-exam protocols and reports, and a station-level act.
 * Each public entry point first resolves a target folder under the given drive root. It then
 * gathers data from the scan, exam, check-list, notification and WMI services and turns it into
 * either a serialized report object or a PDF made by BaseBuilder from one of three injected
 * templates. GenerateQrData supplies the QR payload for every PDF protocol. Protected virtual
 * members (BuildAct, the folder and file-name builders, CreateEndExamProtocol, SaveEndExamReport)
 * let a subclass change what is built and where it lands.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Files.Core;
using Evvetia.Extension;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Evvetia.Common;
using Evvetia.Common.Extensions;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Entities;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.WMI;
using Evvetia.ProtocolEntities;
using Evvetia.ProtocolEntities.Acts;
using Evvetia.ProtocolEntities.Extensions;
using Evvetia.ProtocolEntities.Items;
using Evvetia.ProtocolEntities.Protocols;
using Evvetia.Print.PdfHelper;
using Evvetia.Print.PdfHelper.Interface;
using Evvetia.Print.PdfHelper.Reports;
using Evvetia.Serializer.Serializer;
using Scanner.Engine.Core;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using Scanner.Engine.Interfaces.Report;
using Scheduler.Core.Enums;
using Evvetia.Print.PdfHelper.Adapter;
using Evvetia.Print.PdfHelper.Reports.Journals;
using BarcodeInfo = Evvetia.ProtocolEntities.Items.BarcodeInfo;

namespace Scanner.Engine.Services
{
    public class ReportService : IReportService
    {
        /// <summary>
        /// Derived services can override this to false so BuildActReport writes only the PDF
        /// protocol and skips the serialized act.
        /// </summary>
        protected virtual bool BuildAct => true;

        protected readonly IExamService _examService;

        protected readonly IScanService _scanService;

        protected readonly IConfigurationService _configurationService;

        protected readonly ICheckRequirementsService _checkRequirementsService;

        protected readonly INotificationService _notificationService;

        protected readonly IWmiService _wmiService;

        protected readonly ILogger _logger;

        /// <summary>
        /// Turns act and report objects into bytes or stream content; used for the tech-readiness
        /// act, the end-of-exam report and the DBO2 act.
        /// </summary>
        private readonly IBSerializer _serializer;

        /// <summary>
        /// May be null; GenerateTechReadyAct checks for this and leaves the certificate package
        /// hash and time empty.
        /// </summary>
        private readonly ICertificateService _certificateService;

        /// <summary>
        /// PDF template for the technical-readiness protocol.
        /// </summary>
        protected readonly IProtocol0102Source Protocol0102Source;

        /// <summary>
        /// PDF template used when the exam ended with EndExamReason.Complete.
        /// </summary>
        protected readonly IProtocol15Source Protocol15Source;

        /// <summary>
        /// PDF template used for every end reason other than Complete.
        /// </summary>
        protected readonly IProtocol1501Souce Protocol1501Souce;

        public ReportService(IExamService examService,
            IScanService scanService,
            INotificationService notificationService,
            IConfigurationService configurationService,
            ICheckRequirementsService checkRequirementsService,
            IWmiService wmiService,
            ILogger logger,
            IBSerializer serializer,
            ICertificateService certificateService,
            IProtocol0102Source protocol0102Source,
            IProtocol15Source protocol15Source,
            IProtocol1501Souce protocol1501Souce)
        {
            _examService = examService;
            _scanService = scanService;
            _configurationService = configurationService;
            _checkRequirementsService = checkRequirementsService;
            _wmiService = wmiService;
            _logger = logger;
            _serializer = serializer;
            _certificateService = certificateService;
            Protocol0102Source = protocol0102Source;
            Protocol15Source = protocol15Source;
            Protocol1501Souce = protocol1501Souce;
            _notificationService = notificationService;
        }

        #region КонтрольТехГотовности
        /// <summary>
        /// The act, when built, is saved before the protocol, so a failure in the act stops the
        /// protocol too. The returned value is the full path of the saved protocol PDF.
        /// </summary>
        public async Task<string> BuildActReport(Station station, ExamView exam, string driver)
        {
            try
            {
                // The folder is the drive root plus GetReportFolder, which depends on region, Ppe
                // and exam date. Unlike BuildEndExamReport, no directory is created here.
                var reportFolder = Path.Combine(driver, GetReportFolder(station, exam));
                if (BuildAct)
                {
                    var act = await GenerateTechReadyAct(exam, station);
                    SaveTechReadyAct(act, reportFolder);
                }

                var protocol = await GenerateTechReadyProtocol(exam, station);
                return SaveTechReadyProtocol(protocol, reportFolder, exam, station);
            }
            catch (Exception ex)
            {
                // The original exception is logged with its details. The exception thrown to the
                // caller carries only the fixed text with the original message appended.
                _logger.Error(@"Произошла ошибка при создании протокола технической готовности", ex);
                throw new Exception(@"Произошла ошибка при создании протокола технической готовности: " + ex.Message);
            }
        }

        private void SaveTechReadyAct(ActReport act, string reportFolder)
        {
            // The file name comes from the act itself, so the act and the protocol may follow
            // different naming rules inside the same folder.
            var file = Path.Combine(reportFolder, act.GetReportName());
            var data = _serializer.Serialize(act);
            FileManager.SaveFile(file, data);
            _logger.Info("Акт успешно сформирован.");
        }

        private async Task<ActScannerReport> GenerateTechReadyAct(ExamView exam, Station station)
        {
            // Only sessions recorded under the test-scan code are included, so the act reflects
            // the readiness check and not exam scanning.
            var sessions = await _scanService.GetScanSessionsAsync(exam.Id, ScanConstants.TestScanCode);
            // The out value is the raw machine identifier and the return value is its hash; both
            // are stored in the act.
            var computerUniqueHash = WmiUtility.GetNewUniqueHash(out string computerUniqueValue);
            ComputerInfo computerInfo;
            try
            {
                computerInfo = await _wmiService.GetComputerInfo();
            }
            catch
            {
                // A WMI failure does not stop the act: an empty ComputerInfo is recorded instead.
                computerInfo = new ComputerInfo();
            }

            var certPackage = _certificateService == null ? null : await _certificateService.Get();
            // A null check list is allowed; the act then gets an empty CertificateInfo rather than
            // failing.
            var checkList = await _checkRequirementsService.GetCheckList(exam.Id);
            // Nullable station codes fall back to 0, and AuditoryCode is 0 because the act belongs
            // to the station, not to an auditory. Every session is labelled "TestScan", and each
            // barcode inherits its session's DriverType as ScanType.
            var act = new ActScannerReport
            {
                CertificateInfo = checkList == null ? new CertificateInfo() : new CertificateInfo()
                {
                    RegNumber = checkList.RegNumber,
                    SerialNumber = checkList.SerialNumber,
                    Thumbprint = checkList.Thumbprint,
                },
                CertificatePackageHash = certPackage?.Md5,
                CertificatePackageCreateTime = certPackage?.PackageDateTime,
                ExamType = _configurationService.ExamType,
                RegionCode = station.Region ?? 0,
                AuditoryCode = 0,
                StationCode = station.Ppe ?? 0,
                SubjectCode = exam.Subject.Code,
                WaveCode = exam.Wave.Id,
                SubjectName = exam.Subject.Name,
                ExamDate = exam.ExamDate,
                IsReserve = station.IsReserve,
                PositionNumber = station.ComputerNumber ?? 0,
                SoftVersion = VersionHelper.ApplicationVersionFull(Assembly.GetEntryAssembly()),
                ComputerUniqueHash = computerUniqueHash,
                ComputerUniqueValue = computerUniqueValue,
                ComputerInfo = computerInfo,
                ScanSessions = sessions.Select(s => new ScanSessionInfo()
                {
                    AuditoryCode = "TestScan",
                    ScannerName = s.ScannerName,
                    DriverType = s.DriverType,
                    HasError = s.HasError,
                    Error = s.Error,
                    BeginScan = s.StartScan,
                    EndScan = s.EndScan,
                    Barcodes = s.Scans.Select(b => new BarcodeInfo()
                    {
                        ProcessedDateTime = b.ScanTime,
                        ProcessMilliseconds = b.ProcessedMilliseconds,
                        EanCode = b.Barcode,
                        QrCode = b.QrCode,
                        ScanType = s.DriverType
                    }).ToList()
                }).ToList()
            };

            return act;
        }

        private async Task<byte[]> GenerateTechReadyProtocol(ExamView exam, Station station)
        {
            // A PDF protocol for technical readiness is assembled here and rendered with the
            // Protocol0102Source template.
            var report = new Report
            {
                Exam = exam.Subject.Name
            };
            var checkList = await _checkRequirementsService.GetCheckList(exam.Id);

            // The codes are zero-padded to fixed widths: region 7 becomes "07", Msu 5 becomes
            // "005", Ppe 45 becomes "0045". A null nullable value formats as an empty string, not
            // as zeros.
            report.SetRegion(string.Format(@"{0:00}", station.Region));
            report.SetSubject(string.Format(@"{0:00}", exam.Subject.Code));
            report.SetCodeMsu(string.Format(@"{0:000}", station.Msu));
            report.SetCodeStation(string.Format(@"{0:0000}", station.Ppe));
            report.SetDataExam(exam.ExamDate);
            report.SetScanStationN(string.Format(@"{0:000}", station.ComputerNumber));
            // Without a check list the scanner field shows a fixed "not determined" text.
            report.Scanner = checkList?.ScannerName ?? "Не определен";
            report.Reserve = station.IsReserve ? "(резерв)" : string.Empty;
            var qrData = GenerateQrData(FormStationCodes.ScanTechReady, exam, station);
            // CreateProtocol is synchronous, so it is moved to the thread pool to keep the
            // awaiting caller responsive while the PDF renders.
            return await Task.Run(() => BaseBuilder.CreateProtocol(report, Protocol0102Source, qrData));
        }

        private string SaveTechReadyProtocol(byte[] protocol, string dir, ExamView exam, Station station)
        {
            // The name is built by the overridable GetTechReadyProtocolFileName, so subclasses can
            // change it without touching saving.
            var file = GetTechReadyProtocolFileName(station, exam, dir);
            FileManager.SaveFile(file, protocol);
            _logger.Info(@"Протокол успешно сформирован");
            return file;
        }

        protected virtual string GetTechReadyProtocolFileName(Station station, ExamView exam, string dir)
        {
            // Only the first three characters of the subject name are used, upper-cased; a shorter
            // name is used whole. With region 7, Ppe 45, subject code 2 and computer 3, the name
            // reads PROTOCOL_SCAN_EGE_07_0045_<yyyyMMdd>_02-XXX_003.pdf, with "_Резерв" added
            // before .pdf for a reserve station.
            var protocolName = string.Format(@"PROTOCOL_SCAN_EGE_{0:00}_{1:0000}_{2:yyyyMMdd}_{3:00}-{4}_{5:000}{6}.pdf",
                station.Region, station.Ppe, exam.ExamDate, exam.Subject.Code, exam.Subject.Name.Substring(0, Math.Min(3, exam.Subject.Name.Length)).ToUpper(), station.ComputerNumber, station.IsReserve ? "_Резерв" : "");
            return Path.Combine(dir, protocolName);
        }

        #endregion

        #region Уведомления

        /// <summary>
        /// Writes a plain-text PDF to fileName. It holds a heading and messages for each auditory,
        /// then, for non-staff auditories, the list of scan names fetched from the scan service.
        /// </summary>
        public async Task BuildExportNotificationReport(Dictionary<Auditory, IEnumerable<NotificationItem>> notifications,
            string fileName, Subject subject)
        {
            var res = new StringBuilder();
            // Staff entries come first (descending IsStaff puts true before false), then
            // auditories by code.
            foreach (var notification in notifications
                .OrderByDescending(x => x.Key.IsStaff)
                .ThenBy(x => x.Key.Code))
            {
                var aud = notification.Key;
                // The staff label depends on Code matching ScanConstants.StaffCode, while the sort
                // above uses IsStaff; both must agree for the staff block to be labelled
                // correctly. Other codes are padded to four digits, so 12 prints as 0012.
                res.AppendLine("    " + (aud.Code == ScanConstants.StaffCode ? @"Штаб" : $@"Аудитория - {aud.Code:0000}"));
                foreach (var item in notification.Value.OrderBy(x => x.Code))
                {
                    res.AppendLine(item.Message);
                }
            }

            // Only non-staff auditories get the scanned-images section; if there are none, the
            // section and its heading are omitted.
            var ppe = notifications.Keys.Where(k => !k.IsStaff).OrderBy(x => x.Code).ToList();
            if (ppe.Any())
            {
                res.AppendLine();
                res.AppendLine(@"Отсканированные изображения");
                foreach (var auditory in ppe)
                {
                    // Scans are fetched one auditory at a time in code order, so the listed names
                    // follow the same order as the headings.
                    var scans = await _scanService.GetAuditoryScansAsync(auditory.Id, false);
                    res.AppendLine($"\tАудитория {auditory.Code:0000}");
                    res.AppendLine("\t\tВсе изображения");
                    res.AppendLine("\t\t\t" + string.Join(" ", scans.Select(d => _scanService.GetScanName(d, subject))));
                }
            }

            // The using block disposes the writer after the single AddText call, which is when the
            // PDF is completed at fileName.
            using (var pdfWriter = new PdfTextWriter(FontName.Arial, fileName))
            {
                pdfWriter.AddText(res.ToString());
            }
        }

        #endregion

        #region Отчеты по завершению экзамена

        /// <summary>
        /// The steps run in a fixed order: the directory must exist first, then the protocol is
        /// built. The report is derived from the protocol's auditoriums, the report is saved under
        /// its own folder on the drive, and finally the PDF protocol is written and its path
        /// returned.
        /// </summary>
        public async Task<string> BuildEndExamReport(Station station, ExamView exam, EndExamReason reason, string driver)
        {
            string directory;
            try
            {
                directory = CreateDirectoryIfNotExists(station, exam, driver);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                // Any directory failure, whatever its cause, reaches the caller as a message
                // saying there are no rights to write to the flash card. The real exception is
                // only logged.
                throw new Exception("Нет прав на запись на флеш карту");
            }

            var protocol = await CreateEndExamProtocol(station, exam, reason);
            var endExamReport = await CreateEndExamReport(station, exam, protocol, reason);
            SaveEndExamReport(endExamReport, driver);
            return SaveEndExamProtocol(station, exam, protocol, directory, reason);
        }


        /// <summary>
        /// Builds the same report object as BuildEndExamReport but returns it without writing any
        /// file.
        /// </summary>
        public async Task<ProtocolScannerReport> BuildScanEndExamReport(Station station, ExamView exam, EndExamReason reason)
        {
            var protocol = await CreateEndExamProtocol(station, exam, reason);
            return await CreateEndExamReport(station, exam, protocol, reason);
        }

        /// <summary>
        /// This overload takes the reason from the exam record, with a null reason cast from 0. It
        /// returns the rendered PDF bytes without saving them anywhere.
        /// </summary>
        public async Task<byte[]> BuildEndExamReport(Station station, ExamView exam)
        {
            var reason = (EndExamReason)(exam.EndExamReason ?? 0);
            var protocol = await CreateEndExamProtocol(station, exam, reason);
            var data = SaveEndExamProtocol(station, exam, protocol, reason);

            return data;
        }

        /// <summary>
        /// Any failure while checking or creating the folder is rethrown as
        /// AccessViolationException wrapping the original, which callers catch and turn into a
        /// write-rights message.
        /// </summary>
        private string CreateDirectoryIfNotExists(Station station, ExamView exam, string driver)
        {
            try
            {
                var dir = Path.Combine(driver, GetReportFolder(station, exam));
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return dir;
            }
            catch (Exception e)
            {
                throw new AccessViolationException(@"Не удалось создать директорию для отчетов.", e);
            }
        }

        /// <summary>
        /// Same as the exam overload but uses the station-level folder from
        /// GetReportFolder(station), with no exam date in the path.
        /// </summary>
        private string CreateDirectoryIfNotExists(Station station, string driver)
        {
            try
            {
                var dir = Path.Combine(driver, GetReportFolder(station));
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return dir;
            }
            catch (Exception e)
            {
                throw new AccessViolationException(@"Не удалось создать директорию для отчетов.", e);
            }
        }

        /// <summary>
        /// Folder is PPE_Export_EGE/&lt;region 2 digits&gt;_&lt;Ppe 4 digits&gt;_&lt;yyyyMMdd&gt;,
        /// for example region 7 and Ppe 45 give PPE_Export_EGE/07_0045_ followed by the date.
        /// </summary>
        protected virtual string GetReportFolder(Station station, ExamView exam) => Path.Combine(@"PPE_Export_EGE",
            $"{station.Region:00}_{station.Ppe:0000}_{exam.ExamDate:yyyyMMdd}");

        protected virtual string GetReportFolder(Station station) => @"PPE_Export_EGE";

        /// <summary>
        /// The end reason picks both the QR form code and the template: Complete uses ScanEnd with
        /// Protocol15Source, and any other reason uses ScanEndViaApp with Protocol1501Souce.
        /// </summary>
        private string SaveEndExamProtocol(Station station, ExamView exam, Evvetia.Print.PdfHelper.Reports.Protocol protocol,
            string directory, EndExamReason reason)
        {
            var qrData = GenerateQrData(reason == EndExamReason.Complete ? FormStationCodes.ScanEnd : FormStationCodes.ScanEndViaApp, exam, station);
            var protocolFileName = GetEndExamProtocolFileName(station, exam, directory);
            var template = reason != EndExamReason.Complete ? Protocol1501Souce : Protocol15Source;
            var data = BaseBuilder.CreateProtocol(protocol, template, qrData);
            FileManager.SaveFile(protocolFileName, data, false);
            return protocolFileName;
        }

        /// <summary>
        /// Mirrors the saving overload with the same reason-based choice of QR code and template,
        /// but returns the PDF bytes instead of writing a file.
        /// </summary>
        private byte[] SaveEndExamProtocol(Station station, ExamView exam, Evvetia.Print.PdfHelper.Reports.Protocol protocol,
            EndExamReason reason)
        {
            var qrData = GenerateQrData(reason == EndExamReason.Complete ? FormStationCodes.ScanEnd : FormStationCodes.ScanEndViaApp, exam, station);
            var template = reason != EndExamReason.Complete ? Protocol1501Souce : Protocol15Source;
            return BaseBuilder.CreateProtocol(protocol, template, qrData);
        }

        protected virtual string GetEndExamProtocolFileName(Station station, ExamView exam, string directory)
        {
            // Same pattern as the tech-readiness name with SCAN_END inserted: padded region, Ppe,
            // exam date, subject code, the first three upper-cased letters of the subject name,
            // computer number, and an optional reserve suffix.
            var protocolName = $"PROTOCOL_SCAN_END_EGE_{station.Region:00}_" +
                               $"{station.Ppe:0000}_{exam.ExamDate:yyyyMMdd}_" +
                               $"{exam.Subject.Code:00}-{exam.Subject.Name.Substring(0, Math.Min(3, exam.Subject.Name.Length)).ToUpper()}_{station.ComputerNumber:000}" +
                               $"{(station.IsReserve ? "_Резерв" : "")}.pdf";
            return Path.Combine(directory, protocolName);
        }

        protected virtual string GetActDboFileName(Station station, string directory)
        {
            // The act name has no exam date or subject because the DBO2 act is tied to the station
            // only; region 7, Ppe 45 and computer 3 give ACT_DBO2_EGE_07_0045_003.dat.
            var actName = $"ACT_DBO2_EGE_{station.Region:00}_" +
                               $"{station.Ppe:0000}_{station.ComputerNumber:000}" +
                               $"{(station.IsReserve ? "_Резерв" : "")}.dat";
            return Path.Combine(directory, actName);
        }

        /// <summary>
        /// The payload is a fixed-width digit string: 4-digit form code, 1 for Special2 blank sets
        /// or 0 otherwise, two constant "01" parts, exam month and day, 2-digit subject, 2-digit
        /// region, 4-digit Ppe, a constant "0000", a constant "0", and the current month, day and
        /// hour. That makes 32 characters when every value is present. A null region or Ppe formats
        /// as empty and shortens the string. Because DateTime.Now is included, two calls in
        /// different hours give different data.
        /// </summary>
        public static string GenerateQrData(FormStationCodes formStationCode, ExamView exam, Station station) =>
            string.Format(@"{0:0000}{1}{2:00}{3:00}{4:MMdd}{5:00}{6:00}{7:0000}{8}{9}{10:MMddHH}",
                (int)formStationCode,
                exam.Subject.BlankSetType == BlankSetType.Special2 ? 1 : 0,
                1,
                1,
                exam.ExamDate,
                exam.Subject.Code,
                station.Region,
                station.Ppe,
                @"0000",
                "0",
                DateTime.Now);

        protected virtual void SaveEndExamReport(ProtocolScannerReport protocol, string driver)
        {
            // The folder and name come from the report object, not from GetReportFolder, so they
            // are combined directly with the drive root.
            var file = Path.Combine(driver, protocol.GetReportFolder(), protocol.GetReportName());
            var data = _serializer.Serialize(protocol);
            FileManager.SaveFile(file, data, false);
        }

        /// <summary>
        /// Fills the protocol header from the station and exam, then the overall scan window. For a
        /// Complete exam it adds one row per auditory; for any other reason the header alone is
        /// returned.
        /// </summary>
        protected virtual async Task<Evvetia.Print.PdfHelper.Reports.Protocol> CreateEndExamProtocol(Station station, ExamView exam, EndExamReason reason)
        {
            var sessions = await _scanService.GetScanSessionsAsync(exam.Id);
            var report = GetEndExamReportInstance(exam, reason);
            report.SetRegion(string.Format(@"{0:00}", station.Region));
            report.SetSubject(string.Format(@"{0:00}", exam.Subject.Code));
            report.SetCodeMsu(string.Format(@"{0:000}", station.Msu));
            report.SetCodeStation(string.Format(@"{0:0000}", station.Ppe));
            report.SetDataExam(exam.ExamDate);
            report.SetScanStationN(string.Format(@"{0:000}", station.ComputerNumber));
            report.Reserve = station.IsReserve ? "(резерв)" : string.Empty;
            // The earliest session start and latest session end form the overall window. With no
            // sessions, DateTime.MinValue is used, which ConvertToTuple turns into (0,0,0,0).
            report.BeginScan = sessions.Any() ? ConvertToTuple(sessions.Min(s => s.StartScan)) : ConvertToTuple(DateTime.MinValue);
            report.EndScan = sessions.Any() ? ConvertToTuple(sessions.Max(s => s.EndScan)) : ConvertToTuple(DateTime.MinValue);
            report.RevisionCarriedOut = exam.ReviseCarriedOut;
            if (reason != EndExamReason.Complete)
            {
                return report;
            }

            var auditories = await _examService.GetAuditoriesAsync(exam);
            // Non-staff auditories come first and the staff row last (false sorts before true),
            // each group ordered by code.
            foreach (var auditory in auditories.OrderBy(x => x.IsStaff).ThenBy(x => x.Code))
            {
                var auditorySessions = await _scanService.GetScanSessionsAsync(exam.Id, auditory.Code);
                // An auditory with no sessions gets null start and end times instead of MinValue,
                // unlike the overall window above.
                DateTime? startScan = auditorySessions.Any() ? auditorySessions.Min(s => s.StartScan) : (DateTime?)null;
                DateTime? endScan = auditorySessions.Any() ? auditorySessions.Max(s => s.EndScan) : (DateTime?)null;

                var notifications = _notificationService.GetNotifications(auditory, exam.Subject).ToList();
                var has14 = notifications.Any(n => n.Code == NotificationCode.Code14);
                var has2 = notifications.Any(n => n.Code == NotificationCode.Code2);
                // ExportForbidden adds up the problem counters and one extra for each of
                // notification codes 2 and 14 if present. For example, NotFullWorks 1, Unknown 2,
                // BadFormatWithoutComment 1, code 2 present and code 14 absent (others 0) gives
                // 1+2+1+1 = 5.
                var adapter =
                    new AuditoriumAdapter()
                    {
                        AuditoriumCode = auditory.IsStaff ? "Штаб" : $"{auditory.Code:0000}",
                        TimeUnload = auditory.ExportDateTime.HasValue
                            ? $"{auditory.ExportDateTime:dd.MM.yyyy HH:mm:ss}"
                            : string.Empty,
                        Blank1 = auditory.Statistic.Answer1,
                        Blank2Sheet1 = auditory.Statistic.Answer2Sh1,
                        Blank2Sheet2 = auditory.Statistic.Answer2Sh2,
                        RegisterBlank = auditory.Statistic.Registration,
                        DopBlank2 = auditory.Statistic.Dop,
                        BadFormat = auditory.Statistic.BadFormat,
                        ExportForbidden = auditory.Statistic.NotFullWorks + auditory.Statistic.Empty +
                                          auditory.Statistic.Unknown + auditory.Statistic.Dubli +
                                          auditory.Statistic.BadFormatWithoutComment +
                                          auditory.Statistic.OtherSubject + (has2 ? 1 : 0) + (has14 ? 1 : 0),
                        Unknown = auditory.Statistic.Unknown,
                        Dubli = auditory.Statistic.Dubli,
                        Ved = auditory.Statistic.Vedomost,
                        Mash1204 = auditory.Statistic.Mash1204,
                        Mash18 = auditory.Statistic.Mash18,
                        PpeFormControl = auditory.Statistic.ShapePpe,
                        PpeFormOther = auditory.Statistic.ShapePpeOther,
                        StartScan = startScan,
                        EndScan = endScan
                    };
                // The registration, answer-1 and answer-2 counts are shown only when some works
                // are incomplete; otherwise the triple is (0,0,0).
                if (auditory.Statistic.NotFullWorks > 0)
                {
                    adapter.RegisterBlank1Blank2 = new Tuple<int, int, int>(auditory.Statistic.Registration,
                        auditory.Statistic.Answer1, auditory.Statistic.Answer2);
                }
                else
                {
                    adapter.RegisterBlank1Blank2 = new Tuple<int, int, int>(0, 0, 0);
                }

                report.Auditoriums.Add(adapter);
            }
            return report;
        }

        /// <summary>
        /// Subclasses can override this to supply a different Protocol instance; the exam name and
        /// end reason are set here before the header fields are filled.
        /// </summary>
        protected virtual Evvetia.Print.PdfHelper.Reports.Protocol GetEndExamReportInstance(ExamView exam,
            EndExamReason reason) => new Evvetia.Print.PdfHelper.Reports.Protocol()
            {
                Exam = exam.SubjectName,
                Reason = reason
            };

        /// <summary>
        /// Combines all exam scan sessions with the auditory rows already on the protocol into a
        /// serializable report, so the protocol must be fully built before this is called.
        /// </summary>
        protected async Task<ProtocolScannerReport> CreateEndExamReport(Station station, ExamView exam, Evvetia.Print.PdfHelper.Reports.Protocol protocol,
            EndExamReason reason)
        {
            try
            {
                var sessions = await _scanService.GetScanSessionsAsync(exam.Id);

                var computerUniqueHash = WmiUtility.GetNewUniqueHash(out string computerUniqueValue);
                // Sessions without an auditory id are dropped, and the rest are grouped by
                // auditory so each group needs only one auditory lookup.
                var sessionsByAuditory = sessions
                    .Where(s => s.AuditoryId != null)
                    .GroupBy(s => s.AuditoryId.Value, s => s)
                    .ToList();
                var sessionInfoList = new List<ScanSessionInfo>();
                foreach (var sessionGroup in sessionsByAuditory)
                {
                    var result = new List<ScanSessionInfo>();
                    var auditory = await _examService.GetAuditoryAsync(exam.Id, sessionGroup.Key);
                    // A group whose auditory can no longer be found is skipped entirely, so its
                    // sessions do not appear in the report.
                    if (auditory != null)
                    {
                        // Staff sessions are labelled with the staff text. Others use the plain
                        // code with no padding, unlike the four-digit codes in the PDF protocol.
                        string auditorySting = auditory.IsStaff ? "Штаб" : $"{auditory.Code}";
                        foreach (var session in sessionGroup)
                        {
                            result.Add(new ScanSessionInfo()
                            {
                                AuditoryCode = auditorySting,
                                ScannerName = session.ScannerName,
                                DriverType = session.DriverType,
                                HasError = session.HasError,
                                Error = session.Error,
                                BeginScan = session.StartScan,
                                EndScan = session.EndScan,
                                Barcodes = session.Scans.Select(b => new BarcodeInfo()
                                {
                                    ProcessedDateTime = b.ScanTime,
                                    ProcessMilliseconds = b.ProcessedMilliseconds,
                                    EanCode = b.Barcode,
                                    QrCode = b.QrCode,
                                    ScanType = session.DriverType
                                }).ToList()
                            });
                        }

                        sessionInfoList.AddRange(result);
                    }
                }

                // NoScanReason is cast from EndExamReason by numeric value, so the two enums'
                // values must line up. ComputerInfo is awaited here without the empty fallback
                // used for the tech-readiness act, so a WMI failure fails the whole report.
                var report = new ProtocolScannerReport
                {
                    ExamType = _configurationService.ExamType,
                    RegionCode = station.Region ?? 0,
                    AuditoryCode = 0,
                    StationCode = station.Ppe ?? 0,
                    SubjectCode = exam.Subject.Code,
                    WaveCode = exam.Wave.Id,
                    SubjectName = exam.Subject.Name,
                    ExamDate = exam.ExamDate,
                    NoScanReason = (NoScanReason)reason,
                    IsReserve = station.IsReserve,
                    PositionNumber = station.ComputerNumber ?? 0,
                    SoftVersion = VersionHelper.ApplicationVersionFull(Assembly.GetEntryAssembly()),
                    ComputerUniqueHash = computerUniqueHash,
                    ComputerUniqueValue = computerUniqueValue,
                    ComputerInfo = await _wmiService.GetComputerInfo(),
                    Auditoriums = protocol.Auditoriums.Select(ToAuditoriums).ToArray(),
                    ScanSessions = sessionInfoList,
                };

                return report;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // The bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// Copies only the fields the serialized report needs from a protocol row; the export,
        /// format and form counters stay on the PDF side.
        /// </summary>
        protected ScanAuditoriumInfo ToAuditoriums(AuditoriumAdapter auditorium) => new ScanAuditoriumInfo()
        {
            AuditoriumCode = auditorium.AuditoriumCode,
            Blank1 = auditorium.Blank1,
            Blank2Sh1 = auditorium.Blank2Sheet1,
            Blank2Sh2 = auditorium.Blank2Sheet2,
            RegisterBlank = auditorium.RegisterBlank,
            DopBlank2 = auditorium.DopBlank2,
            Unknown = auditorium.Unknown,
            Dubli = auditorium.Dubli,
            WrongSequence = auditorium.WrongSequence,
            StartScan = auditorium.StartScan,
            EndScan = auditorium.EndScan
        };

        /// <summary>
        /// Splits the time into hour and minute digits for the protocol's digit boxes: 14:37
        /// becomes (1,4,3,7), and 09:05 becomes (0,9,0,5). The date part is ignored.
        /// </summary>
        protected Tuple<int, int, int, int> ConvertToTuple(DateTime date)
        {
            var hour = date.Hour;
            var minute = date.Minute;
            return new Tuple<int, int, int, int>(hour / 10, hour % 10, minute / 10, minute % 10);
        }

        #endregion

        /// <summary>
        /// Writes a serialized station-level act into the station folder on the drive and returns
        /// its path. Subject and auditory fields are blank or zero because no exam is involved.
        /// </summary>
        public async Task<string> GenerateDbo2Act(Station station, string driver)
        {
            string dir;
            try
            {
                dir = CreateDirectoryIfNotExists(station, driver);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // As in BuildEndExamReport, any folder failure is reported as missing write rights
                // to the flash card, with the real cause only logged.
                throw new Exception("Нет прав на запись на флеш карту");
            }
            var fn = GetActDboFileName(station, dir);
            var computerUniqueHash = WmiUtility.GetNewUniqueHash(out string computerUniqueValue);
            var report = new ActStationClientReport
            {
                RegionCode = station.Region ?? 0,
                StationCode = station.Ppe ?? 0,
                SoftVersion = VersionHelper.ApplicationVersionFull(Assembly.GetEntryAssembly()),
                ComputerInfo = await _wmiService.GetComputerInfo(),
                ComputerUniqueHash = computerUniqueHash,
                ComputerUniqueValue = computerUniqueValue,
                PositionNumber = station.ComputerNumber ?? 0,
                IsReserve = station.IsReserve,
                CreateDate = DateTime.Now,
                ExamType = _configurationService.ExamType,
                SubjectName = "",
                SubjectCode = 0,
                AuditoryCode = 0
            };
            // FileMode.Create overwrites an existing act with the same name, so repeated runs for
            // one station keep only the latest act.
            using (var fs = new FileStream(fn, FileMode.Create, FileAccess.ReadWrite))
            {
                await _serializer.SerializeAsync(report, fs);
            }

            return fn;
        }
    }
}
