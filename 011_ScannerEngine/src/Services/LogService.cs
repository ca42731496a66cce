/*
 * Lets the user pick a folder and writes a password-protected zip there. The zip holds the
 * station's log files and, when present, the scanning API's log directory. A message box then
 * tells whether the archive was saved.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using Evvetia.Common.Infrastructure;
using Evvetia.Compress;
using Evvetia.Compress.Items;
using Evvetia.Compress.Outputs;
using Evvetia.Compress.Sources;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;

namespace Scanner.Engine.Services
{
    public class LogService
    {
        private readonly ILogger _logger;
        private readonly IScanManager _scanManager;

        public LogService(ILogger logger, IScanManager scanManager)
        {
            _logger = logger;
            _scanManager = scanManager;
        }

        public void Upload(Window owner, Station station)
        {
            var newPath = string.Empty;
            using (var dialog = new CommonOpenFileDialog
            {
                Title = "Сведения о работе станции",
                DefaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                IsFolderPicker = true,
                EnsurePathExists = true
            })
            {
                // Cancelling the folder dialog returns before any files are collected.
                if (dialog.ShowDialog(owner) != CommonFileDialogResult.Ok)
                    return;

                newPath = dialog.FileName;
            }

            var scanApiLogPath = _scanManager.ScanApiLogPath;
            var scanStationLogPath = _logger.GetLogPath();

            var logFile = new FileInfo(scanStationLogPath);
            // A missing log directory is thrown to the caller, unlike compression errors below,
            // which are caught, logged and shown.
            if (logFile.Directory == null)
            {
                throw new DirectoryNotFoundException($"Ошибка выгрузки сведений о работе станции! Не найдена директория {scanStationLogPath}");
            }

            // Takes every file in the log directory whose name starts with the current log file's
            // name and places them under the ScanStation.Logs folder in the archive.
            var filesToCompressFromStationLog = logFile.Directory.GetFiles(logFile.Name + "*").ToDictionary(x => x.FullName, y => "ScanStation.Logs");
            // The API log directory goes under ScanApi.Logs only when its path is set and exists;
            // otherwise null is passed as the directory input.
            var dirsToCompressFromApiLog = string.IsNullOrEmpty(scanApiLogPath) || !Directory.Exists(scanApiLogPath) ? null : new[] { new { source = scanApiLogPath, destination = "ScanApi.Logs" } }.ToDictionary(x => x.source, x => x.destination);

            var stationInfoFileName = ConfigurationManager.AppSettings["StationInfoFn"] ?? "SCAN_LOG";

            string fileName = default;
            try
            {
                // With a station, the name is prefixed by region, Ppe and computer number padded
                // to 2, 4 and 3 digits. For example, region 5, Ppe 12 and computer 3 give
                // 05_0012_003_SCAN_LOG_ followed by ddMMyyyy_HHmm.zip when StationInfoFn is not
                // configured.
                fileName = station != null ? $"{station.Region:00}_{station.Ppe:0000}_{station.ComputerNumber:000}_{stationInfoFileName}_{DateTime.Now:ddMMyyyy_HHmm}.zip" : $"{stationInfoFileName}_{DateTime.Now:ddMMyyyy_HHmm}.zip";
            }
            catch (Exception)
            {
                // If building the station-specific name throws, the name without station parts is
                // used.
                fileName = $"{stationInfoFileName}_{DateTime.Now:ddMMyyyy_HHmm}.zip";
            }
            


            try
            {
                CompressFiles.ZipCompress(new CompressArgument()
                {
                    Output = new FileOutput(Path.Combine(newPath, fileName)),
                    InputSource = new MultiSourceInput(new DictionarySourceFileInput(filesToCompressFromStationLog), new FullDirectorySourceInput(dirsToCompressFromApiLog)),
                    Password = ScanManager.DefaultPassword,
                });

                MessageBox.Show("Сведения о работе станции успешно сохранены.", "Внимание", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception err)
            {
                _logger.Error(err, true);
                MessageBox.Show("При сохранении сведений о работе станции произошла ошибка.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
