/*
 * Builds printable PDF sets of exam variants. CanPrint, GetKims and GetEvvetiaNumbers switch on
 * AppConfigContainer.IsKeyToDecryptEvvetiaLoad(): under Status1 variant numbers come from the
 * loaded keys, and under Status2 from the password service. ReadAllKims gathers variant files,
 * either from an internet package or by scanning the disk. It then queues every variant number not
 * already used, printed or recorded in the registry. GetPdfEvvetia reads one package through the
 * crypto and creator services, stamps the form templates with barcodes, exam info, computer hash
 * and generation time, appends the variant pages and a check page, and merges them into one PDF.
 * GetPdfTestPageByCode runs the same assembly on demo resources with isTestPrint set.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using AutoMapper;
using BarCodesUtils;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.WMI;
using Evvetia.Creator;
using Evvetia.Creator.ReadWriteCryptoEvvetia;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Interfaces;
using Evvetia.Entities.Entity;
using Evvetia.Entities.Packages;
using Evvetia.Extension;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Print.PdfHelper;
using Evvetia.Serializer.Serializer;
using PdfPageModifier.Modifiers;
using PdfPageModifier.Modifiers.Ege;
using PdfPageModifier.Params;
using Scheduler.Core.Enums;

namespace Evvetia.Print.Client.Core.Services.EvvetiaManager
{
    /// <summary>
    /// Implements IEvvetiaManager for the exam type in ManagerExamType. The exam type, the demo
    /// prefix and the four form-modifier factories are virtual, so a derived manager reuses all the
    /// page assembly and changes only those parts.
    /// </summary>
    public class EgeEvvetiaManager : EvvetiaManagerBase, IEvvetiaManager
    {
        private readonly ICryptoEvvetiaCreator _cryptoEvvetiaCreator;
        private readonly IMapper _mapper;
        private readonly ICryptoService _cryptoService;
        private readonly IEvvetiaCreator _evvetiaCreator;
        private readonly IFullPackageManager _fullPackageManager;
        private readonly SubjectRepository _subjectRepository;
        private readonly ILogger _logger;
        /// <summary>
        /// Supplies variant numbers when the key status is Status2, both for GetKims and for the
        /// print queue.
        /// </summary>
        private readonly EvvetiaNumbersPasswordService _evvetiaNumbersPasswordService;
        private readonly IDemoEvvetiaResource _demoEvvetiaResource;
        private readonly IBSerializer _serializer;

        public EgeEvvetiaManager(
            ICryptoEvvetiaCreator cryptoEvvetiaCreator,
            IMapper mapper,
            ICryptoService cryptoService,
            IEvvetiaCreator evvetiaCreator,
            IFullPackageManager fullPackageManager,
            SubjectRepository subjectRepository,
            ILogger logger,
            EvvetiaNumbersPasswordService evvetiaNumbersPasswordService,
            IDemoEvvetiaResource demoEvvetiaResource,
            IBSerializer serializer)
        {
            _cryptoEvvetiaCreator = cryptoEvvetiaCreator;
            _mapper = mapper;
            _cryptoService = cryptoService;
            _evvetiaCreator = evvetiaCreator;
            _fullPackageManager = fullPackageManager;
            _subjectRepository = subjectRepository;
            _logger = logger;
            _evvetiaNumbersPasswordService = evvetiaNumbersPasswordService;
            _demoEvvetiaResource = demoEvvetiaResource;
            _serializer = serializer;
        }

        /// <summary>The exam type stamped on the forms and in their QR codes.</summary>
        protected virtual ExamType ManagerExamType => ExamType.ege;

        /// <summary>The prefix of the demo set's resource names.</summary>
        protected virtual string DemoPrefix => "Ege";

        /// <summary>
        /// Factories for the four form pages. ModifyEvvetia calls them in this order: registration,
        /// answer 1, answer 2 sheet 1, answer 2 extra sheet. Overriding one changes only that
        /// page's layout.
        /// </summary>
        protected virtual BlankPdfPageModifier RegModifier(BlankPageParam param) => new RegPdfPageModifier(param);
        protected virtual BlankPdfPageModifier Answer1Modifier(BlankPageParam param) => new Answer1PdfPageModifier(param);
        protected virtual BlankPdfPageModifier Answer2Sh1Modifier(BlankPageParam param) => new Answer2Sh1PdfPageModifier(param);
        protected virtual BlankPdfPageModifier Answer2Sh2Modifier(BlankPageParam param) => new Answer2Sh2PdfPageModifier(param);

        /// <summary>
        /// Under Status1, printing needs at least one loaded key with PackageNumbers: null keys, or
        /// keys that all lack numbers, give false. Any other status returns true without looking at
        /// the keys.
        /// </summary>
        public bool CanPrint()
        {
            KeyExchange[] keys = _fullPackageManager.GetKeys();
            if (AppConfigContainer.IsKeyToDecryptEvvetiaLoad() == KeyLoadStatus.Status1)
            {
                if (keys == null)
                {
                    return false;
                }

                return keys.Any(x => x.PackageNumbers != null);
            }

            return true;
        }

        /// <summary>
        /// The evvetiaOnDisk argument is not read. The variant numbers come from the loaded keys or
        /// from the password, and any other status gives an empty list.
        /// </summary>
        public List<string> GetKims(List<string> evvetiaOnDisk)
        {
            KeyLoadStatus keyLoadStatus = AppConfigContainer.IsKeyToDecryptEvvetiaLoad();
            List<string> result = new List<string>();
            switch (keyLoadStatus)
            {
                case KeyLoadStatus.Status1:
                    // Keys with null PackageNumbers are skipped, and Distinct merges numbers
                    // shared by several keys: keys listing {A, B} and {B, C} give A, B and C.
                    result = (_fullPackageManager.GetKeys() ?? new KeyExchange[0])
                        .Where(x => x.PackageNumbers != null)
                        .SelectMany(x => x.PackageNumbers)
                        .Select(x => x.EvvetiaNumber).Distinct().ToList();
                    break;
                
                
                case KeyLoadStatus.Status2:
                    // Password-derived numbers are added as returned, with no de-duplication.
                    result.AddRange(_evvetiaNumbersPasswordService.GetEvvetiaNumbersFromPassword());
                    break;
            }
            return result;
        }
        

        /// <summary>
        /// Returns null when the package cannot be read or has no blank set for evvetiaNumber. In that
        /// case blankRegistrationNumber stays empty.
        /// </summary>
        public byte[] GetPdfEvvetia(byte[] data, int positionEvvetia, string evvetiaNumber, out string blankRegistrationNumber)
        {
            // Set first, so every early return leaves the out value defined.
            blankRegistrationNumber = "";
            var evvetiaWithMetadata = SplitEvvetiaAndMetadata(data);
            // SplitEvvetiaAndMetadata gives null for null or marked data and a pair of nulls when
            // reading throws; the ?. check turns both into a null result.
            if (evvetiaWithMetadata?.Item1 == null)
            {
                return null;
            }

            // Only the first blank set whose EvvetiaNumber matches is used.
            var blankNumber = evvetiaWithMetadata.Item1.BlankNumbers.FirstOrDefault(x => x.EvvetiaNumber == evvetiaNumber);
            if (blankNumber == null)
            {
                return null;
            }
            var result = ModifyEvvetia(evvetiaWithMetadata.Item2, evvetiaWithMetadata.Item1,
                blankNumber,
                positionEvvetia);
            // Taken from the blank set whether or not a registration page was produced.
            blankRegistrationNumber = blankNumber.BarcodeR;
            return result;
        }
        

        /// <summary>
        /// Appends pages in a fixed order and merges them: registration form, answer form 1, answer
        /// form 2 sheet 1, answer form 2 extra sheet, then the variant pages and the check page. A
        /// form page is added only when both its barcode and its template are present. The computer
        /// hash, exam info, token name and generation time are captured once at the start, so every
        /// page in the set carries the same stamps.
        /// </summary>
        private byte[] ModifyEvvetia(byte[] evvetia, Oge20MetaData metadata, BlankNumbers blankNumber, int kimindex, bool isTestPrint = false)
        {
            var computerUniqueHash = WmiUtility.GetUniqueHash(out var computerName);
            var examInfo = Events.GetExamInfo();
            // Falls back to 0 when no certificate is returned.
            var shortTokenName = _cryptoService.GetCertificate()?.GetShortTokenName() ?? 0;
            var pages = new List<byte[]>();
            // Filled only when the registration page is built, since it carries that page's
            // barcode and the variant index to the check page.
            CheckPageParam checkPagePArams = null;
            var generationDate = DateTime.Now;
            if (!string.IsNullOrEmpty(blankNumber.BarcodeR) && metadata.BlankR != null)
            {
                pages.Add(RegModifier(new BlankPageParam()
                {
                    ExamType = ManagerExamType,
                    ExamInfo = _mapper.Map<ExamInfoParam>(examInfo),
                    Barcode = blankNumber.BarcodeR,
                    ComputerUniqueHash = computerUniqueHash,
                    GenerationDate = generationDate,
                    ShortTokenName = shortTokenName,
                    IsTestPrint = isTestPrint,
                    WithDigitOnBarcode = true
                }).Modify(metadata.BlankR));
                checkPagePArams = new CheckPageParam()
                {
                    EvvetiaIndex = kimindex, EvvetiaNumber = blankNumber.EvvetiaNumber, BlankName = "БР",
                    CheckBarcode = blankNumber.BarcodeR
                };
            }

            if (!string.IsNullOrEmpty(blankNumber.BarcodeAB) && metadata.Blank1 != null)
            {
                pages.Add(Answer1Modifier(new BlankPageParam()
                {
                    ExamType = ManagerExamType,
                    ExamInfo = _mapper.Map<ExamInfoParam>(examInfo),
                    Barcode = blankNumber.BarcodeAB,
                    ComputerUniqueHash = computerUniqueHash,
                    GenerationDate = generationDate,
                    ShortTokenName = shortTokenName,
                    IsTestPrint = isTestPrint,
                    WithDigitOnBarcode = false
                }).Modify(metadata.Blank1));
            }

            // Sheet 1 of answer form 2 is linked to the extra-sheet barcode BarcodeC2, and the
            // extra sheet below links back to BarcodeC, so either page points at its partner.
            if (!string.IsNullOrEmpty(blankNumber.BarcodeC) && metadata.Blank2 != null)
            {
                pages.Add(Answer2Sh1Modifier(new BlankPageParam()
                {
                    ExamType = ManagerExamType,
                    ExamInfo = _mapper.Map<ExamInfoParam>(examInfo),
                    Barcode = blankNumber.BarcodeC,
                    LinkedBarcode = blankNumber.BarcodeC2,
                    ComputerUniqueHash = computerUniqueHash,
                    GenerationDate = generationDate,
                    ShortTokenName = shortTokenName,
                    IsTestPrint = isTestPrint,
                    WithDigitOnBarcode = false
                }).Modify(metadata.Blank2));
            }

            if (!string.IsNullOrEmpty(blankNumber.BarcodeC2) && metadata.BlankDop != null)
            {
                pages.Add(Answer2Sh2Modifier(new BlankPageParam()
                {
                    ExamType = ManagerExamType,
                    ExamInfo = _mapper.Map<ExamInfoParam>(examInfo),
                    Barcode = blankNumber.BarcodeC2,
                    LinkedBarcode = blankNumber.BarcodeC,
                    ComputerUniqueHash = computerUniqueHash,
                    GenerationDate = generationDate,
                    ShortTokenName = shortTokenName,
                    IsTestPrint = isTestPrint,
                    WithDigitOnBarcode = false
                }).Modify(metadata.BlankDop));
            }

            // Variant pages and the check page are added only when variant bytes exist. A null
            // evvetia, as in a demo for a subject without a variant file, yields the form pages
            // alone.
            if (evvetia != null)
            {
                var pdfPrepare = new PdfPrepare();
                // The variant PDF gets a layer with the variant number inside margins of 40, 10,
                // 30 and 30. It is then split into single pages, so each page can be stamped with
                // the variant index and number.
                var evvetiaPages =
                    Evvetia.Print.PdfHelper.PdfHelper.SplitPdf(pdfPrepare.CreateLayer(blankNumber.EvvetiaNumber, evvetia,
                        new Margins(40, 10, 30, 30)));
                var opParam = new OtherPageParam()
                {
                    EvvetiaIndex = kimindex, EvvetiaNumber = blankNumber.EvvetiaNumber
                };
                if (evvetiaPages != null)
                {
                    // A null split result adds no variant pages, but the check page below is still
                    // appended.
                    pages.AddRange(evvetiaPages.Select(p => new OtherPageModifier(opParam).Modify(p)));
                }
                // The check page gets the same layer and margins as the variant pages; its content
                // is the CheckPage template from the metadata.
                pages.Add(new CheckPageModifier(checkPagePArams).Modify(pdfPrepare.CreateLayer(blankNumber.EvvetiaNumber,
                    CreateCheckPage(blankNumber, metadata),
                    new Margins(40, 10, 30, 30))));
            }


            return Evvetia.Print.PdfHelper.PdfHelper.MergePdf(pages.ToArray());
        }

        /// <summary>
        /// Reads the current exam info on each call and combines the given barcodes, generation
        /// time and hash with the auditorium's region, station, subject, position, reserve flag and
        /// auditorium code, plus this manager's exam type.
        /// </summary>
        public string GetBlankQrData(string number, string barcodeC, DateTime timeGeneration, string computerUniqueHash)
        {
            var ai = Events.GetExamInfo().AuditoriumInfo;
            return QrCodeGenerator.GetBlankQrData(new QrCodeParam()
            {
                Barcode = number,
                TmeGeneration = timeGeneration,
                ComputerUniqueHash = computerUniqueHash,
                RegionCode = ai.RegionCode,
                StationCode = ai.StationCode,
                SubjectCode = ai.ExamInfo.SubjectCode,
                PositionNumber = ai.PositionNumber,
                IsReserve = ai.IsReserve,
                examType = ManagerExamType,
                BarcodeC = barcodeC,
                AuditoriumCode = ai.AuditoriumCode
            });
        }

        /// <summary>
        /// The name depends only on evvetiaNumber; variantGuid is not read. The number's UTF-8
        /// bytes go through GetMd5Hash and the result becomes a Guid, so a given number always maps
        /// to the same name.
        /// </summary>
        public string GetPrintOrderName(string evvetiaNumber, Guid variantGuid)
        {
            return new Guid(Encoding.UTF8.GetBytes(evvetiaNumber).GetMd5Hash()).ToString();
        }

        
        /// <summary>
        /// Returns the check page template stored in the metadata as is; the blank set argument is
        /// not read.
        /// </summary>
        private static byte[] CreateCheckPage(BlankNumbers data, Oge20MetaData metaData)
        {
            return metaData.CheckPage;
        }

        /// <summary>
        /// Returns null for null data or when the first four bytes read as -1. Returns a pair of
        /// nulls when reading or parsing throws. Otherwise it returns the metadata and the variant
        /// PDF bytes.
        /// </summary>
        private Tuple<Oge20MetaData, byte[]> SplitEvvetiaAndMetadata(byte[] data)
        {
            if (data == null || BitConverter.ToInt32(data, 0) == -1)
            {
                return null;
            }

            try
            {
                // The package is unpacked by the crypto creator first; its output is then parsed
                // as the Oge20 layout, which holds both the metadata and the variant.
                var bytes = _cryptoEvvetiaCreator.ReadEvvetiaWithMetadata<object>(data, out _);
                var oge20 = _evvetiaCreator.ReadOge20Evvetia(bytes);
                return new Tuple<Oge20MetaData, byte[]>(oge20.MetaData, oge20.Evvetia);
            }
            catch (Exception)
            {
                return new Tuple<Oge20MetaData, byte[]>(null, null);
            }
        }

        /// <summary>
        /// Collects the available variant files, then queues one item per variant number still to
        /// print, attaching the matching file when one is found. lockMeEvent and lockUiEvent are
        /// not read, and count only appears in the log.
        /// </summary>
        public void ReadAllKims(EventHandleLock lockMeEvent, EventHandleLock lockUiEvent, int count,
            System.Threading.CancellationTokenSource tokenSource, PrintQueue printQueue)
        {
            _logger.LoggerState(this, $"Start(DataEvvetia int {count})", true, "Запускаем параллельный поток");
            List<DataEvvetia> diskData = new List<DataEvvetia>();
            // A loaded internet package for the current exam takes the place of the disk scan.
            if (_fullPackageManager.GetFullPackage(Events.GetExamInfo()) != null)
            {
                // Кимы экзамена с загруженным интернет-пакетом берутся из пакета: each is written to
                // the temporary folder as <package id>/<position>/<file> and read from there.
                foreach (var package in _fullPackageManager.GetEvvetiaFullPackage(Events.GetExamInfo()))
                {
                    var folder = System.IO.Path.Combine(_fullPackageManager.TempFullPackageFolder, package.Item1.ToString(), package.Item2.ToString());
                    System.IO.Directory.CreateDirectory(folder);
                    foreach (var file in package.Item3)
                    {
                        var path = System.IO.Path.Combine(folder, file.FileName);
                        System.IO.File.WriteAllBytes(path, file.Evvetia);
                        // A file that is not a print variant (the audio of listening) is left out.
                        var evvetia = CdDataReader.CreateEvvetia(path, tokenSource.Token, package.Item1, package.Item2);
                        if (evvetia.CryptoEvvetia != null)
                            diskData.Add(evvetia);
                    }
                }
            }
            else
            {
                //Сканируем кимы с диска
                var diskReader = MemoryServiceEvvetia.GetEvvetiaReader(int.MaxValue, Enumerable.Empty<string>());
                // Every value the reader yields is kept; matching against variant numbers happens
                // afterwards.
                while (diskReader.Read())
                {
                    _logger.LoggerState(this, $"КИМ - {diskReader.Value}", true,
                        "Ким добавлен в очередь, для последующей печати");
                    diskData.Add(diskReader.Value);
                }
            }

            // Each remaining number gets exactly one queue item, built from the first file whose
            // header lists that number. With no match, the item gets a new Guid, position 0 and
            // VariantNotFound set, so the queue still shows the missing variant. An exception for
            // one number is logged and the loop moves on.
            foreach (var pn in GetEvvetiaNumbers())
            {
                try
                {
                    var r = diskData.FirstOrDefault(x => x.CryptoEvvetia.EvvetiaHeader.EvvetiaNumbers.Any(y => y.EvvetiaNumber == pn));
                    printQueue.Add(new DataEvvetia()
                    {
                        DiskPathEvvetia = r?.DiskPathEvvetia,
                        GuidEvvetia = r == null ? Guid.NewGuid() : r.GuidEvvetia,
                        CryptoEvvetia = r?.CryptoEvvetia,
                        EvvetiaName = pn,
                        PackageId = r?.PackageId,
                        PackagePosition = r == null ? 0 : r.PackagePosition,
                        ReadSuccessfully = true,
                        VariantNotFound = r == null
                    });
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                }
            }

            _logger.LoggerState(this, $"Количество КИМОВ в очереди - {printQueue.CountItem}");
        }

        /// <summary>
        /// Gives the numbers from the loaded keys under Status1, or from the password under
        /// Status2, minus those already used in the queue, printed and processed, or recorded in
        /// the registry for the current wave and exam date. Any other status gives an empty
        /// sequence.
        /// </summary>
        private IEnumerable<string> GetEvvetiaNumbers()
        {
            List<string> diskKims = new List<string>();
            var res = new List<string>();
            res.AddRange(PrintQueue.Instance.UsedKims);
            res.AddRange(Events.GetKimsPrintedProcessed());
            res.AddRange(RegistryService.ReadEvvetia(Events.GetCurrentExamInfo().WaveCode,
                Events.GetCurrentExamInfo().ExamDateDate, AutofacBuilder.Get<IUIManager>().RegeditKey));
            var keyLoadStatus = AppConfigContainer.IsKeyToDecryptEvvetiaLoad();
            switch (keyLoadStatus)
            {
                case KeyLoadStatus.Status1:
                    diskKims = (_fullPackageManager.GetKeys() ?? new KeyExchange[0])
                        .Where(x => x.PackageNumbers != null)
                        .SelectMany(x => x.PackageNumbers)
                        .GroupBy(x => x.EvvetiaNumber).Select(x => x.FirstOrDefault().EvvetiaNumber).ToList();
                    break;
                case KeyLoadStatus.Status2:
                    diskKims = _evvetiaNumbersPasswordService.GetEvvetiaNumbersFromPassword().ToList();
                    break;
            }

            // Except also drops duplicates: numbers A, B, B and C with A already printed give B
            // and C.
            return diskKims.Except(res);
        }

        /// <summary>
        /// Builds a test print from embedded demo resources. The blank set comes from the
        /// lowercased prefix plus "_demokim_" plus the subject code, so subject 2 with the default
        /// prefix reads ege_demokim_2.xml.
        /// </summary>
        public byte[] GetPdfTestPageByCode(int subjectCode)
        {
            var demoEvvetiaMeta = XSerializer.Deserialize<BlankNumbers>(_demoEvvetiaResource.Get($"{DemoPrefix.ToLower()}_demokim_{subjectCode}.xml"));
            var regionCode = Events.GetExamInfo().AuditoriumInfo.RegionCode;
            var examdate = Events.GetExamInfo().ExamDateDate;
            var blankSettype = _subjectRepository.Get(subjectCode).BlankSetType;
            byte[] evvetia = null;

            // Only Form2 or Unknown blank-set subjects get the demo variant PDF. For other
            // subjects evvetia stays null, and ModifyEvvetia prints only the forms.
            if (blankSettype == Scheduler.Core.Enums.BlankSetType.Form2 || blankSettype == Scheduler.Core.Enums.BlankSetType.Unknown)
            {
                evvetia = _demoEvvetiaResource.Get($"{DemoPrefix.ToLower()}_demokim_{subjectCode}.pdf");
            }

            // A form template is loaded only when the demo blank set has that barcode. The
            // subject's own file is tried first; if that gives null, the shared file such as
            // Ege_BlankR.pdf is used. The check page is loaded only when variant bytes exist,
            // matching the branch in ModifyEvvetia that appends it.
            var meta = new Oge20MetaData()
            {
                RegionCode = regionCode,
                ExamDate = examdate,
                VariantCode = "1",
                SubjectCode = subjectCode,
                BlankR = string.IsNullOrEmpty(demoEvvetiaMeta.BarcodeR) ? null : _demoEvvetiaResource.Get($"{DemoPrefix.ToLower()}_demokim_{subjectCode}_BlankR.pdf") ?? _demoEvvetiaResource.Get($"{DemoPrefix}_BlankR.pdf"),
                Blank1 = string.IsNullOrEmpty(demoEvvetiaMeta.BarcodeAB) ? null : _demoEvvetiaResource.Get($"{DemoPrefix.ToLower()}_demokim_{subjectCode}_Blank1.pdf") ?? _demoEvvetiaResource.Get($"{DemoPrefix}_Blank1.pdf"),
                Blank2 = string.IsNullOrEmpty(demoEvvetiaMeta.BarcodeC) ? null : _demoEvvetiaResource.Get($"{DemoPrefix.ToLower()}_demokim_{subjectCode}_Blank2.pdf") ?? _demoEvvetiaResource.Get($"{DemoPrefix}_Blank2.pdf"),
                BlankDop = string.IsNullOrEmpty(demoEvvetiaMeta.BarcodeC2) ? null : _demoEvvetiaResource.Get($"{DemoPrefix.ToLower()}_demokim_{subjectCode}_Dop.pdf") ?? _demoEvvetiaResource.Get($"{DemoPrefix}_Dop.pdf"),
                CheckPage = evvetia == null ? null : _demoEvvetiaResource.Get($"{DemoPrefix}_Check.pdf"),
                BlankDbo2 = _demoEvvetiaResource.Get($"{DemoPrefix}_Dbo2.pdf"),
                BlankNumbers = new[] {demoEvvetiaMeta}
            };
            // Variant index 1 and isTestPrint set to true mark every page as a test print.
            return ModifyEvvetia(evvetia, 
                 meta,
                 demoEvvetiaMeta, 1, true);
        }
    }
}
