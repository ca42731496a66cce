/*
 * Drives the step that prepares a station for checking exam materials: the operator sets region
 * and station, loads the internet package, loads the access key and picks a printer. The
 * constructor fills the view from the stored exam info, the region repository, the key file name
 * and the printer configuration, then subscribes to four view events. Each handler writes its
 * change through Events, the configurator or AppConfigContainer and reports the outcome back to
 * this view. The station, key and device handlers also refresh the key upload presenter's view so
 * both screens agree. _examInfo is shared state that handlers reload after a change so later steps
 * see the current record.
 */
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.MVP.Interfaces;
using Evvetia.Common.MVP.Presenters;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.Services;
using Evvetia.Common.WMI;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;
using Evvetia.ValidationMessage;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Files.Core.FileManager;
using static Evvetia.Common.Extensions.EnumExtensions;
using Region = Evvetia.Print.Datasource.Data.Region;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs.MVP
{
    public class PrepareForCheckEMPresenter : BasePresenter<IPrepareForCheckEMView>
    {
        private readonly ILogger _logger;
        private readonly RegionRepository _regionRepository;
        private readonly IFullPackageManager _fullPackageManager;
        /// <summary>
        /// Not readonly because the station, package and key handlers replace it with a freshly
        /// read record.
        /// </summary>
        private ExamInfo _examInfo;
        private readonly IPrinterService _printerService;
        private readonly IPrinterConfiguration _printer;
        /// <summary>
        /// Resolved from the wizard steps builder with an as-cast, so it holds the same
        /// KeyUploadPresenter instance the wizard shows.
        /// </summary>
        private KeyUploadPresenter _keyUploadPresenter;

        public IList<Region> Regions { get; set; }

        public PrepareForCheckEMPresenter(RegionRepository regionRepository, IFullPackageManager fullPackageManager, ILogger logger, IPrepareForCheckEMView view) : base(view)
        {
            _logger = logger;
            _regionRepository = regionRepository;
            _fullPackageManager = fullPackageManager;
            _examInfo = Events.GetExamInfo();
            _printerService = AutofacBuilder.Get<IPrinterService>();
            _keyUploadPresenter = AutofacBuilder.Get<IWizardStepsBuilder>().GetControl(typeof(KeyUploadPresenter)) as KeyUploadPresenter;

            _printer = AutofacBuilder.Get<IConfigurator>().Printer;

            // Region names are keyed by region code through ToDictionary, which throws if two
            // regions share a code; the package name is null when no full package is stored for
            // the exam.
            _view.Init(StationType.ExamStation, _regionRepository.GetAll().ToDictionary(x => x.RegionCode, y => y.RegionName), _examInfo.AuditoriumInfo.RegionCode, _examInfo.AuditoriumInfo.StationCode, Events.IsInternet(_examInfo), Events.GetFullPackage(_examInfo)?.FullPackageFileName,
            Path.GetFileName(Evvetia.Print.Client.Core.Core.Loggers.Events.GetSymmetricKeyFileName()), _printerService.GetLocalPrinters(), _printer.GetPrinter());

            _view.OnStationInfoChanged += View_OnStationInfoChanged;
            _view.OnEMChanged += View_OnEMChanged;
            _view.OnKeyChanged += View_OnKeyChanged;
            _view.OnDeviceChanged += View_OnDeviceChanged;
        }

        private void View_OnStationInfoChanged(int regionCode, int stationCode)
        {
            // Nothing happens when the values are unchanged, e.g. region 77, station 1 picked
            // again; changing only the station to 2 is enough to run the whole block.
            if (_examInfo != null)
            {
                if (_examInfo.AuditoriumInfo.RegionCode != regionCode ||
               _examInfo.AuditoriumInfo.StationCode != stationCode)
                {
                    Events.ChangeRegionCode(regionCode, _examInfo.AuditoriumInfo.MsuCode, stationCode, _examInfo.AuditoriumInfo.PositionNumber);
                    // Stored full packages are removed because they were loaded for the previous
                    // region or station.
                    _fullPackageManager.RemoveAllFullPackages();
                    // The exam record is reread by key after the region change, and the new
                    // station code is set on that fresh copy before it is saved.
                    _examInfo = AutofacBuilder.Get<ExamInfoRepository>().GetAll().FirstOrDefault(x => x.Key == _examInfo.Key);
                    _examInfo.AuditoriumInfo.StationCode = stationCode;

                    Events.SaveAuditoriumInfo(_examInfo, true);
                    Events.RaiseAuditoryChanged(this);

                    _keyUploadPresenter.View.RefreshKeyUploadStatus();
                    _keyUploadPresenter.View.RefreshAuditorium(_examInfo);

                    var selectedDevice = AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter();
                    var localPrinters = AutofacBuilder.Get<IWmiService>().FindLocalPrinters().ToList();
                    // The second argument tells the view whether the configured printer is among
                    // the printers WMI finds locally.
                    _keyUploadPresenter.View.RefreshPrinterSection(selectedDevice, localPrinters.Contains(selectedDevice));

                    _view.SetStationInfo(regionCode, stationCode, Events.IsInternet(_examInfo));
                }
            }
        }

        private void View_OnEMChanged()
        {
            // The error text is the default. It is replaced by the file name only when the load
            // succeeds; a closed selector leaves the shown result as it was.
            var result = "При загрузке ЭМ возникла ошибка. ";
            bool isSuccess = false;

            var fileSelector = AutofacBuilder.Get<IFullPackageFileSelector>();
            fileSelector.Control.Dock = DockStyle.Fill;
            fileSelector.Clear();
            var nextStep = FormViewer.ShowModal(ViewControl.Parent, fileSelector.Control, "Загрузка интернет-пакета", null, size: new Size(600, 400))
                == DialogResult.OK;
            if (nextStep)
            {
                // The load runs on a worker task; result and isSuccess are written there and read
                // by SetEm afterwards.
                var waiting = new WaitingForm(false);
                var isComlete = false;
                Task.Factory.StartNew(() =>
                {
                    AutofacBuilder.Get<ILogger>().Info("Начало загрузки интернет-пакета");

                    // Only the first selected file is loaded, even if the selector holds more.
                    var file = fileSelector.Files.First();

                    try
                    {
                        // Exam info is reread inside the task so the package is attached to the
                        // current record.
                        _examInfo = Events.GetExamInfo();
                        var fullPackage = SaveFullPackage(_fullPackageManager, _examInfo, file);

                        AutofacBuilder.Get<ILogger>().Info("Интернет-пакет загружен: " + Path.GetFileName(file.Key));

                        result = fullPackage.FullPackageFileName;
                        isSuccess = true;
                    }
                    catch (Exception e)
                    {
                        AutofacBuilder.Get<ILogger>().Info("Интернет-пакет не загружен: " + Path.GetFileName(file.Key) + ". Файл интернет-пакет поврежден.");
                        AutofacBuilder.Get<ILogger>().Error(e.Message);
                    }
                }).ContinueWith(task =>
                {
                    isComlete = true;

                    waiting.DoInvoke(() =>
                    {
                        waiting.Close();
                    });
                });

                // If the task has already finished, the waiting form is not shown at all.
                if (!isComlete)
                {
                    waiting.Run(null, "Идет загрузка интернет-пакета...");
                }
                _view.SetEm(result, isSuccess);
            }
        }

        /// <summary>
        /// Copies the chosen internet package to the package folder and records it for the exam;
        /// the packages and the read variants of the one before are dropped.
        /// </summary>
        internal static FullPackage SaveFullPackage(IFullPackageManager fullPackageManager, ExamInfo exam, KeyValuePair<string, Evvetia.Entities.Packages.FullPackageMetadata> file)
        {
            // The source file is copied into the full package folder under its own file name; the
            // returned hash of the saved copy becomes FileMd5Hash, while DataMd5Hash comes from
            // the package metadata.
            var saveResult = SaveFile(Path.Combine(fullPackageManager.FullPackageFolder, Path.GetFileName(file.Key)), file.Key, true, false, true);

            var fullPackage = new FullPackage
            {
                ExamInfoId = exam.Key,
                FullPackageFileName = Path.GetFileName(file.Key),
                SubjectCode = file.Value.SubjectCode,
                ExamDate = file.Value.ExamDate,
                LoadDate = DateTime.Now,
                RegionCode = file.Value.RegionCode,
                DataMd5Hash = file.Value.Md5Hash,
                FileMd5Hash = saveResult.Md5Hash,
                PackageCount = file.Value.PackageCount,
            };

            // The record is stored for the exam before listeners are told of the new package name.
            Events.SetFullPackage(exam, fullPackage);

            AutofacBuilder.Get<IApplicationMessage>().OnFullPackageChange(Path.GetFileName(file.Key));
            AutofacBuilder.Get<ILogger>().Info($"Загружен полный интернет-пакет: полный путь интернет-пакета - {file.Key}; метаданные " + $"пакета: {fullPackage}");

            // The path handed over is the new package's file name combined with the package
            // folder.
            PackageManager.RemoveByExam(Events.GetExamInfo(), new string[] { Path.Combine(PackageManager.PackageFolder, fullPackage.FullPackageFileName) });

            // The read cache is cleared so data from the earlier package is not served after the
            // switch.
            AutofacBuilder.Get<IReactiveReadService<DataEvvetia>>().Clear();

            return fullPackage;
        }

        private void View_OnKeyChanged(string fileName)
        {
            string result = null;
            bool isSuccess = false;

            // The key is set on the view's UI thread; logging is sent to AsyncRun so it does not
            // hold that thread.
            _view.Control.DoInvoke(() =>
            {

                _logger.Info("Начало перезаписи ключа");
                if (AppConfigContainer.SetKey(File.ReadAllBytes(fileName), fileName, true))
                {
                    AutofacBuilder.Get<IEnvironmentService>().AsyncRun(() =>
                    {
                        _logger.LoggerState(this, $"AppConfigContainer.SetKey(File.ReadAllBytes({fileName}), {fileName})", true, "Ключа доступа к ЭМ загружен.");
                    });
                    _examInfo = Events.GetExamInfo();
                    // On success the shown name is the key file name kept by AppConfigContainer,
                    // not the path the user picked.
                    result = Path.GetFileName(AppConfigContainer.GetKeyFileName());
                    isSuccess = true;
                }
                else
                {
                    AutofacBuilder.Get<IEnvironmentService>().AsyncRun(() =>
                    {
                        _logger.LoggerState(this, $"AppConfigContainer.SetKey(File.ReadAllBytes({fileName}), {fileName})", false, "Ошибка загрузки ключа доступа к ЭМ.");
                    });
                    // On failure the message names the picked file and lists each error from
                    // AppConfigContainer on its own line.
                    result = "Ключ доступа к ЭМ не загружен: " + Path.GetFileName(fileName) + "\n" + String.Join("\n", AppConfigContainer.GetErrors().Select(x => x.ToString()).ToArray());
                }

            });

            // The key upload view is refreshed after either outcome; _examInfo was reread only
            // when the key was accepted.
            _keyUploadPresenter.View.RefreshKeyUploadStatus();
            _keyUploadPresenter.View.RefreshAuditorium(_examInfo);

            _view.SetKey(result, isSuccess);
        }

        private void View_OnDeviceChanged(string deviceName)
        {
            // The choice is saved to the printer configuration first, so the key upload view
            // refreshes against the stored value.
            _printer.SetPrinter(deviceName);
            _view.SetDevice(deviceName);

            var localPrinters = AutofacBuilder.Get<IWmiService>().FindLocalPrinters().ToList();
            _keyUploadPresenter.View.RefreshPrinterSection(deviceName, localPrinters.Contains(deviceName));
        }
    }
}
