namespace Evvetia.Print.Client.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Evvetia.Common.AutofacImpl;
    using Evvetia.Common.Infrastructure;
    using Evvetia.Common.Infrastructure.Enums;
    using Evvetia.Common.WMI;
    using Evvetia.Common.WMI.Entities;
    using Evvetia.Print.Client.Core.Core;
    using Loggers = Evvetia.Print.Client.Core.Core.Loggers;
    using Evvetia.Print.Client.Core.Core.Common;
    using Evvetia.Print.Client.Core.Services.EvvetiaManager;
    using Evvetia.Print.Client.Core.Wizard.Dialogs;
    using UICommon;

    /// <summary>
    /// Builds a reader over material files still to be printed from the drives. CopyFilesFromDisc
    /// takes the drives from the configuration or, when none is set, from the drive service. Each
    /// drive's index file is read, and names already used by the print queue, logged as printed, or
    /// saved in the registry for the current exam are removed. Failures end in an empty reader:
    /// each is logged, and a free-space error also shows a dialog.
    /// </summary>
    public static class MemoryServiceEvvetia
    {
        private static ILogger Logger => AutofacBuilder.Get<ILogger>();

        /// <summary>
        /// Except removes the given names and Take keeps the first count files. For example, files
        /// a, b, c and d with b excluded and count 2 give a and c. An empty index line combines to
        /// the drive root, whose file name is empty, so it is dropped.
        /// </summary>
        public static CdDataReader GetEvvetiaReader(int count, IEnumerable<string> except)
        {
            try
            {
                var files = CopyFilesFromDisc().ToArray();
                return
                    new CdDataReader(
                        files
                            .Except(except)
                            .Where(x => !string.IsNullOrEmpty(Path.GetFileName(x)))
                            .Take(count));
            }
            catch (CdRomNotFoundException e)
            {
                Logger.Error(e, true);
            }
            catch (AvailableFreeSpaceException e)
            {
                Logger.Error(e, true);
                DialogService.BuilderForm.BuildForm(new EnoughMemoryControl { Dock = System.Windows.Forms.DockStyle.Fill }, "Ошибка", false, null, false).ShowDialog();
            }
            catch (Exception e)
            {
                Logger.Error(e, true);
            }
            return new CdDataReader(new List<string>());
        }

        private static IEnumerable<string> CopyFilesFromDisc()
        {
            var cdRoms = AutofacBuilder.Get<Wizard.Configuration.IConfigurator>().CdRom.CdRomNames;
            // Also true for an empty array, so an empty configuration falls back to the drive
            // service.
            if (cdRoms.All(string.IsNullOrEmpty))
            {
                var cdRomes = AutofacBuilder.Get<ICdRomService>().GetCdRomes();
                if (cdRomes.Count == 0)
                    throw new CdRomNotFoundException("Диск не найден!");
                cdRoms = cdRomes.ToArray();
            }
            return GetFilesNames(cdRoms);
        }

        public static void Init()
        {

        }

        private static string[] GetFilesNames(string[] cdRoms)
        {
            var fileNames = new List<string>();
            foreach (var cdRom in cdRoms)
            {
                fileNames.AddRange(GetFilesNames(cdRom));
            }
            return fileNames.ToArray();
        }

        private static string[] GetFilesNames(string cdRom)
        {
            // A drive path that does not exist adds no files.
            if (!Directory.Exists(cdRom)) return new string[0];
            string indexFile;
            // Only the first file matching index* is read.
            if (Exsists(cdRom, "index*", out indexFile))
            {
                try
                {
                    foreach (var pr in Loggers.Events.GetKimsPrintedProcessed())
                    {
                        Logger.LoggerState("DUMP PRINTED LATER", $"КИМ -- {pr}", true);
                    }
                    // Except yields distinct names in index order, so a duplicated index line
                    // gives one path.
                    var index = File.ReadAllLines(indexFile).Except(PrintQueue.Instance.UsedKims).Except(Loggers.Events.GetKimsPrintedProcessed()).Except(RegistryService.ReadEvvetia(Loggers.Events.GetCurrentExamInfo().WaveCode, Loggers.Events.GetCurrentExamInfo().ExamDateDate,
                        AutofacBuilder.Get<IUIManager>().RegeditKey)).Select(file => Path.Combine(cdRom, file)).ToArray();
                    WriteLog(index);
                    return index;
                }
                catch (FileNotFoundException e)
                {
                    Logger.Error(e, true);
                }
                catch (Exception e)
                {
                    Logger.Error(e, true);
                }
            }
            return new string[0];
        }

        private static void WriteLog(IEnumerable<string> buffer)
        {
            foreach (var item in buffer)
            {
                // Each queued path is logged with whether the file exists.
                Logger.LoggerState("DUMP ОЧЕРЕДИ", $"КИМ -- {item}", File.Exists(item));
            }
        }

        private static bool Exsists(string folder, string file, out string indexFile)
        {
            // Directory.GetFiles can throw on an unreadable drive; the exception reaches the
            // general catch in GetEvvetiaReader.
            var mask = Directory.GetFiles(folder, file);
            if (mask.Length > 0)
            {
                indexFile = mask[0];
                return true;
            }
            indexFile = String.Empty;
            return false;
        }
    }
}
