/*
 * Gathers printing-progress counts from the material names on the inserted disc or flash drive and
 * from the print event log. The constructor can scan the drives: each drive's index file is read,
 * and the names that exist as files beside it go into a static list shared by all instances.
 * Refresh reloads the log's sets of processed, printed, failed and unused names into fields. The
 * properties then count names by intersecting or subtracting those sets against the names on disc.
 * Call Refresh again after printing so the counts see new log entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Extensions;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.WMI;
using PdfPageModifier;
using Evvetia.Print.Client.Core.Core;
using Loggers = Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Print.Client.Core.Wizard;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Repository;

namespace Evvetia.Print.Client.Core.Services {
    using System;

    // ////////////////////////////////////////////////////////////////////////////////////
    // ////////////////////////////////////////////////////////////////////////////////////
    //
    // Класс для работы с загрузочным CD c КИМами
    //
    // ////////////////////////////////////////////////////////////////////////////////////
    // ////////////////////////////////////////////////////////////////////////////////////
    public class CdRomUtils {
        #region Constructor

        /// <summary>
        /// Refresh fills all of these from Loggers.Events. Each set holds material names, and the
        /// properties below compare them with the names found on the drives.
        /// </summary>
        private int _participantsCount;
        private int _additionalEvvetiaSum;
        private int _breakAfterPrintCount;
        private IEnumerable<string> _kimsProcessed;
        private IEnumerable<string> _kimsProcessedOnExam;
        private IEnumerable<string> _kimsProcessedWithoutWarningOnExam;
        private IEnumerable<string> _kimsPrintedSuccessfully;
        private IEnumerable<string> _mainKimsPrintedSuccessfully;
        private IEnumerable<string> _additionalKimsPrintedSuccessfully;
        private IEnumerable<string> _mainKimsPrintedFail;
        private IEnumerable<string> _additionalKimsPrintedFail;
        private IEnumerable<string> _kimsNotUsed;

        public CdRomUtils() : this(true) {

        }

        /// <summary>
        /// With readCd false no drive is scanned, so the counts use the static name list left by
        /// the last scanning instance, and Letters stays null.
        /// </summary>
        public CdRomUtils(bool readCd) {
            IndexPaths = new List<string>();
            if (readCd)
                _evvetiaOnDisk = EvvetiaOnDisk();
            Refresh();
        }

        public static CdRomUtils GetInstance() {
            return new CdRomUtils();
        }

        public void Refresh() {
            _participantsCount = Loggers.Events.ParticipantsCount;
            MorePrintCount = Loggers.Events.GetAdditionalNeededPrintCount();
            _kimsProcessed = Loggers.Events.GetKimsProcessed();
            _kimsProcessedOnExam = Loggers.Events.GetKimsProcessedExam();
            // Names logged as printed successfully, resent, failed for paper or failed for an
            // unknown reason. Union keeps each name once even if it carries several of these
            // statuses.
            _kimsProcessedWithoutWarningOnExam =
                Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.PrintSuccessfully)
                    .Union(Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.Resend))
                    .Union(Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.FailPaper))
                    .Union(Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.FailUnknown));
            // Names logged as failed for paper or failed as printed.
            // EvvetiaPrintedOnExamWithErrorsCountOnThisDisk removes these from the failed ones.
            _kimsNotUsed = Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.FailPaper)
                .Union(Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.FailPrinted));
            _kimsPrintedSuccessfully = Loggers.Events.GetKimsPrintedSuccessfully();
            // The flag splits successful prints into main (true) and additional (false) materials,
            // which TotalPrinted and NeedToPrintEvvetiaCount add back together.
            _mainKimsPrintedSuccessfully = Loggers.Events.GetKimsPrintedSuccessfully(true);
            _additionalKimsPrintedSuccessfully = Loggers.Events.GetKimsPrintedSuccessfully(false);
            _mainKimsPrintedFail = Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.FailUnknown, true)
                .Union(Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.Resend, true))
                .Union(Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.FailPaper, true));
            _additionalKimsPrintedFail = Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.FailUnknown, false)
                .Union(Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.Resend, false))
                .Union(Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.FailPaper, false));
            _additionalEvvetiaSum = Loggers.Events.AdditionalEvvetiaSum();
            _breakAfterPrintCount = Loggers.Events.GetKimsProcessedExam(PrintDocumentStatus.FailUnknown).Count();
        }

        #endregion

        #region [Property]

        public int MorePrintCount { get; private set; }

        /// <summary>
        /// Static, so every instance shares the list set by the latest scan. EvvetiaOnDisk clears
        /// it and then points it at a new list.
        /// </summary>
        private static List<string> _evvetiaOnDisk = new List<string>();

        /// <summary>
        /// Re-evaluated on every read by passing the on-disc list to the manager, so each count
        /// property below makes that call again.
        /// </summary>
        private List<string> Kims => AutofacBuilder.Get<IEvvetiaManager>().GetKims(_evvetiaOnDisk);

        public int EvvetiaOnDiskCount => Kims.Count;
        public int ProcessedEvvetiaWithoutWarningCount => _kimsProcessedWithoutWarningOnExam.Count();
        /// <summary>
        /// Distinct names on disc not yet processed. For example, disc names A, B and C with A
        /// processed give 2.
        /// </summary>
        public int AvailableEvvetiaCount {
            get {
                var tmp = new HashSet<string>(Kims);
                tmp.ExceptWith(_kimsProcessed);
                return tmp.Count();
            }
        }

        /// <summary>
        /// For example, 10 participants plus 2 additional minus 1 unknown failure gives 11 needed.
        /// With 6 main and 1 additional printed, 4 remain.
        /// </summary>
        public int NeedToPrintEvvetiaCount => NeededToPrintSum - PrintedMainEvvetiaCount - PrintedAdditionalEvvetiaCount;

        /// <summary>
        /// Names processed on this exam that neither printed successfully nor count as not used,
        /// counted among the names on disc. A name repeated in Kims counts once per occurrence.
        /// </summary>
        public int EvvetiaPrintedOnExamWithErrorsCountOnThisDisk {
            get {
                var failedOnExam = new HashSet<string>(_kimsProcessedOnExam);
                failedOnExam.ExceptWith(_kimsPrintedSuccessfully);
                failedOnExam.ExceptWith(_kimsNotUsed);
                return Kims.Count(failedOnExam.Contains);
            }
        }

        /// <summary>
        /// распечатанные КИМы только, что
        /// </summary>
        public int ProcessedCountDisc {
            get {
                // Names saved in the registry for the current exam's wave and date, under the UI
                // manager's registry key, are merged with those processed without warning. Only
                // names on disc are counted.
                var saved = new HashSet<string>(RegistryService.ReadEvvetia(Loggers.Events.GetCurrentExamInfo().WaveCode, Loggers.Events.GetCurrentExamInfo().ExamDateDate,
                    AutofacBuilder.Get<IUIManager>().RegeditKey));
                saved.UnionWith(_kimsProcessedWithoutWarningOnExam);
                return Kims.Count(x => saved.Contains(x));
            }
        }

        /// <summary>
        /// Всего распечатано
        /// </summary>
        public int TotalPrinted => PrintedMainEvvetiaCount + PrintedAdditionalEvvetiaCount;

        /// <summary>
        /// Распечатано основного КИМа
        /// </summary>
        public int PrintedMainEvvetiaCount => _mainKimsPrintedSuccessfully.Count();

        /// <summary>
        /// Распечатано дополнительного КИМа
        /// </summary>
        public int PrintedAdditionalEvvetiaCount => _additionalKimsPrintedSuccessfully.Count();

        public int PrintedFailMainEvvetiaCount => _mainKimsPrintedFail.Count();

        public int PrintedFailAdditionalEvvetiaCount => _additionalKimsPrintedFail.Count();

        public int NeededToPrintSum => _participantsCount + _additionalEvvetiaSum - _breakAfterPrintCount;

        /// <summary>
        /// Распечатано кимов на этом диске
        /// </summary>
        public int PrintedEvvetiaCountOnThisDisk {
            get {
                var printed = new HashSet<string>(_kimsPrintedSuccessfully);
                // Successful prints from the log that are among the names on disc.
                return Kims.Count(printed.Contains);
            }
        }

        /// <summary>
        /// Доступно кимов
        /// </summary>
        public int EvvetiaAvalibleEvvetia => Kims.Except(Loggers.Events.GetKimsProcessed()).Count();

        public string[] Letters { get; private set; }

        /// <summary>
        /// Starts empty in the constructor and gets the first index file of each drive that has
        /// one.
        /// </summary>
        public List<string> IndexPaths { get; private set; }
        #endregion

        #region [private method]

        /// <summary>
        /// Builds the list of material names on disc. The given letters, or the drive service's
        /// drives when null, are recorded in the configuration. Then each drive's first index* file
        /// is collected, and the names it lists that exist beside it are gathered.
        /// </summary>
        private List<string> EvvetiaOnDisk(string[] letters = null) {
            Letters = letters ?? AutofacBuilder.Get<ICdRomService>().GetCdRomes().ToArray();
            _evvetiaOnDisk.Clear();
            AutofacBuilder.Get<IConfigurator>().CdRom.SetCdRom(Letters);
            foreach (var letter in Letters) {
                try {
                    // An IOException on one drive is written to the journal, and the loop moves on
                    // to the next drive.
                    var indexPath = Directory.GetFiles(letter.ToDriveName(), "index*").ToArray();
                    if (indexPath.Any()) {
                        IndexPaths.Add(indexPath.First());
                    }
                } catch (IOException e)
                {
                    AutofacBuilder.Get<LoggerLournalRepository>().Add( LoggerLournal.Set( ActionEnum.FailCatchListFiles,e.Message));
                }
            }

            var onDisk = new List<string>();
            // The static field points to the list the task fills, so names appear there as they
            // are added.
            _evvetiaOnDisk = onDisk;
            if (IndexPaths.Any()) {
                try {
                    var cts = new CancellationTokenSource();
                    // Reading runs on a long-running task that this call waits up to 60 seconds
                    // for. On timeout the token is cancelled and the static list is reset to
                    // empty, so callers see no materials.
                    if (Task.Factory.StartNew(new Action(() => {
                        try {
                            foreach (var indexPath in IndexPaths) {
                                if (File.Exists(indexPath)) {
                                    var index = File.ReadAllLines(indexPath);
                                    var fileCnt = new DirectoryInfo(Path.GetDirectoryName(indexPath)).GetFiles("*.*").Select(x => x.Name);
                                    // Keeps index lines that name a file in the index's folder and
                                    // were not already added. For example, index lines a, b and c
                                    // with files a and c give a and c.
                                    onDisk.AddRange(index.Where(x => fileCnt.Contains(x) && !onDisk.Contains(x)));
                                }
                            }
                        } catch (Exception e) {
                            AutofacBuilder.Get<ILogger>().Error(e, true);
                        }
                    }), cts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Wait(TimeSpan.FromSeconds(60)) == false) {
                        cts.Cancel();
                        _evvetiaOnDisk = new List<string>();
                    }
                } catch (Exception e) {
                    AutofacBuilder.Get<ILogger>().Error(e, true);
                }
            } else {
                // No drive had an index file, and this is journaled as the disc with materials not
                // found.
                AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.EvvetiaListOnCdNotFound, "CD с КИМ не найден"));
            }
            return _evvetiaOnDisk;
        }

        #endregion

        #region [Public method]

        /// <summary>
        /// Returns true at the first drive whose root holds a file matching Index*; drives are
        /// flash or optical according to the exam's source. Missing or unreadable drives are
        /// skipped silently, and other errors are logged before the next drive is tried.
        /// </summary>
        public static bool IsIndexFileInDisc() {
            List<string> dlist = Loggers.Events.IsUsb() ? 
                CdRomService.GetUsbFlash() : 
                AutofacBuilder.Get<IWmiService>().FindRealCdDrivesLetters();
            foreach (var cdr in dlist) {
                try {
                    if (Directory.GetFiles(cdr, "Index*").Length > 0) {
                        return true;
                    }
                } catch (DirectoryNotFoundException) {
                } catch (IOException) {
                }catch (Exception e)
                {
                    AutofacBuilder.Get<ILogger>().Error(e, true);
                }
            }
            return false;
        }

        #endregion
    }
}
