/*
 * Gates printing of the additional materials and, for exams that use listening, decrypts the audio
 * so the listening step can play or save it. The constructor subscribes to the view's events. The
 * print handler validates the form and asks the manager for permission before moving on. The
 * decrypt handler loads the first listening package, adds warning rows from header checks, then
 * decrypts in the background and stores the audio name and bytes in the shared ListeningContainer.
 * The save handler and ListeningPresenter both read that container, so they only have audio after
 * a successful decryption.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CommonServiceLocator;
using Evvetia.Common.AutofacImpl;
using Evvetia.Crypto.Rsa.Evvetia;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Common.MVP.Wizard;

using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Creator;
using Evvetia.Creator.ReadWriteCryptoEvvetia;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Entities.Packages;
using Evvetia.Print.Datasource.Data;
using Evvetia.ProtocolEntities.PreListeningProtocol;
using Evvetia.Entities.Entity;
using Evvetia.ValidationMessage;
using Evvetia.ValidationMessage.Enums;
using Scanner.Engine.Interfaces;
using UICommon;

using Item = UICommon.Item;

#endregion

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
    /// <summary>
    /// The wizard flags below turn on finish-print, active printer, printer change, key upload and
    /// scan controls and turn off the wizard buttons, so the user moves on only through the view's
    /// events.
    /// </summary>
    public class CheckTokenPresenter : PrintWizardPresenterBase<ICheckTokenView>
    {
        /// <summary>
        /// All five collaborators are set once in the constructor. The package manager and both
        /// creators serve only the listening decryption. The Evvetia manager serves only the print
        /// permission check.
        /// </summary>
        private readonly IPrintPrepareUiManager _uiManager;
        private readonly IEvvetiaManager _evvetiaManager;
        private readonly IFullPackageManager _fullPackageManager;
        private readonly ICryptoEvvetiaCreator _cryptoEvvetiaCreator;
        private readonly IEvvetiaCreator _evvetiaCreator;

        public override string StepName
        {
            get
            {
                return "Подготовка к печати ЭМ";
            }
        }

        public override bool FinishPrintIsVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The constructor copies this once from the UI manager, so a later change there does not
        /// show up here.
        /// </summary>
        public override string Description
        {
            get;
            protected set;
        }

        public override bool ShowActivePrinter
        {
            get
            {
                return true;
            }
        }

        public override bool WizardButtonsIsVisible
        {
            get
            {
                return false;
            }
        }

        public override bool ChangePrinterIsVisible
        {
            get
            {
                return true;
            }
        }

        public override bool KeyUploadIsVisible
        {
            get
            {
                return true;
            }
        }

        public override bool ScanIsVisible
        {
            get
            {
                return true;
            }
        }

        public CheckTokenPresenter(IPrintPrepareUiManager uiManager, 
            IEvvetiaManager evvetiaManager,
            IFullPackageManager fullPackageManager,
            ICryptoEvvetiaCreator cryptoEvvetiaCreator,
            IEvvetiaCreator evvetiaCreator,
            ICheckTokenView form, WizardType wizardType)
            : base(form, wizardType)
        {

            _uiManager = uiManager;
            _evvetiaManager = evvetiaManager;
            _fullPackageManager = fullPackageManager;
            _cryptoEvvetiaCreator = cryptoEvvetiaCreator;
            _evvetiaCreator = evvetiaCreator;
            Description = _uiManager.Description;
            // With the wizard buttons hidden, these view events are the only entry points for user
            // actions on this step.
            View.OnPrint += ViewOnOnPrint;
            View.OnCheckToken += ViewOnOnCheckToken;
            View.OnGoToListening += View_OnGoToListening;
            View.OnDecriptListening += ViewOnOnDecriptListening;
            View.OnSaveOgg += View_OnSaveOgg;

            // Every paint resets the label to the same prompt, overwriting any text set earlier.
            View.OnPaintView += () => {
                View.SetValueInLabel("Введите количество ЭМ для дополнительной печати.\n\n");
            };
        }

        /// <summary>
        /// Writes the decrypted audio held in ListeningContainer.File to a drive picked in a
        /// dialog. Cancelling the dialog, or a dialog with no drive selected, does nothing. The
        /// save button is only made visible after a successful decryption.
        /// </summary>
        private void View_OnSaveOgg()
        {
            SelectDriveDialog dialog = new SelectDriveDialog();
            if (dialog.ShowDialog(CurrentView) == System.Windows.Forms.DialogResult.OK 
                && !String.IsNullOrEmpty(dialog.SelectedDrive))
            {
                ExamInfo examInfo = Events.GetExamInfo();

                // The dialog gives the drive root, e.g. "E:\". Numeric fields are zero-padded:
                // region 7, station 12, date 2024-05-30, subject 9 and position 3 become
                // "07_0012_20240530_09-<subject name>_003.ogg" after the prefix.
                string savePath = Path.Combine(dialog.SelectedDrive,  _uiManager.SaveOggPath,
                    $"{_uiManager.SaveOggPathPrefix}{examInfo.AuditoriumInfo.RegionCode:00}_{examInfo.AuditoriumInfo.StationCode:0000}_{examInfo.ExamDateDate:yyyyMMdd}_{examInfo.SubjectCode:00}-{examInfo.GetSubjectName()}_{examInfo.AuditoriumInfo.PositionNumber:000}.ogg");

                try
                {
                    // Any exception from saving is logged and shown in a message box owned by the
                    // current view, and is not rethrown.
                    Files.Core.FileManager.SaveFile(savePath, ListeningContainer.File, true, true, true);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    System.Windows.Forms.MessageBox.Show(CurrentView, ex.Message);
                }
            }
        }

        /// <summary>
        /// Clears the earlier result and hides the skip-print and save buttons first, so they come
        /// back only if this decryption succeeds.
        /// </summary>
        private void ViewOnOnDecriptListening()
        {
            ListeningContainer.Clear();
            View.SkipPrintVisible(false);
            View.SaveOggVisible(false);

            try
            {
                // Only the first tuple and its first package are used. An empty result makes First
                // throw, and the outer catch only logs it, with no row added to the view.
                var ei = Events.GetExamInfo();
                IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> packages =
                    _fullPackageManager.GetListeningFullPackage(ei);

                // The tuple's Guid and int are passed through as the last two arguments. The token
                // comes from a new source that is never kept, so this read cannot be cancelled
                // from here.
                DataEvvetia evvetia = CdDataReader.CreateListeningEvvetia(packages.First().Item3.First().Evvetia, packages.First().Item3.First().FileName,
                       new CancellationTokenSource().Token, packages.First().Item1, packages.First().Item2);

                // With a null Header the null-conditional parts become empty, so regionStr is " -
                // ". With region 7 it starts "07 - " followed by the region name.
                string regionStr = $"{evvetia.Header?.Region:00} - {evvetia.Header?.Region.GetRegionName()}";
                string sublectStr = $"{evvetia.Header?.SubjectCode:00} - {evvetia.Header?.SubjectCode.GetSubjectName()}";
                string keyName = Path.GetFileName(ei.KeyFileName);
                View.ClearMessages();
                // The checks only add warning rows and return nothing. The decryption below still
                // runs for a mismatched file, or for one with no header.
                CheckVoiceEvvetia(evvetia, ei);

                // The continuation runs after this method has returned, so exceptions inside it
                // are not caught by the surrounding try; the continuation logs them itself.
                new CryptoServiceCover(CurrentView).DescriptAsync(evvetia, isLisenning: true)
                    .ContinueWith(task1 =>
                {
                    try
                    {
                    // The antecedent has finished when this runs. If it faulted, Result throws an
                    // AggregateException, which the catch below logs.
                    byte[] fileContent = task1.Result;

                    // A null buffer, or one whose first four bytes read as the int -1, counts as
                    // not decrypted and is reported as error 301. A buffer shorter than four bytes
                    // makes ToInt32 throw, and that failure is only logged.
                    if (fileContent == null || BitConverter.ToInt32(fileContent, 0) == -1)
                    {
                        View.AddMessage(new Item(evvetia.EvvetiaName)
                        {
                            CheckResult = CheckRuleResult.Warning,
                            Text = $"{Path.GetFileName(evvetia.EvvetiaName)}. {EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaNotDecrypt)}",
                            DataError = new DataError
                            {
                                Title = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                                RedText = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                                Header = "Код ошибки 301. КИМ не расшифрован.",
                                Text = $"\r\nПригласите технического специалиста. Дальнейшие действия:\r\n" +
                                       "1. Выполните перезапуск станции и загрузите аудиофайл с КИМ после активации ключа доступа к ЭМ токеном члена ГЭК.\r\n" +
                                       "2. Для выбора другого ключа доступа к ЭМ используйте ссылку  \"Изменить ключ\".\r\n" +
                                       "При обращении на горячую линию необходимо сообщить следующие сведения:\r\n" +
                                       $"    Код ошибки: «301»;\r\n" +
                                       $"    Регион ЭМ: {regionStr}\r\n" +
                                       $"    Дата экзамена КИМ: {evvetia.Header?.ExamDate:dd.MM.yyyy}\r\n" +
                                       $"    Код предмета КИМ: {sublectStr}\r\n" +
                                       $"    Наименование ключа: {keyName}",
                            },
                            Data = ""
                        });
                        return;
                    }

                    string fileName = string.Empty;

                    object metadata1;
                    // Unwraps in two stages. The metadata envelope is stripped first and its
                    // metadata is discarded. The remaining bytes are then parsed as a voice item.
                    byte[] readEvvetiaContent = _cryptoEvvetiaCreator.ReadEvvetiaWithMetadata<object>(fileContent, out metadata1);

                    VoiceEvvetiaItem voiceData = _evvetiaCreator.ReadEvvetia(readEvvetiaContent);
                    // Only the first wav entry is used. With an empty list FirstOrDefault yields
                    // null and the Name access throws, which is logged without a view message.
                    fileName = voiceData.VoiceEvvetiaWav.FirstOrDefault().Name;
                    // ListeningPresenter.DisplayStep treats a non-null File as audio ready to
                    // play, and View_OnSaveOgg saves these bytes.
                    ListeningContainer.FileName = fileName;
                    ListeningContainer.File = voiceData.VoiceEvvetiaWav.FirstOrDefault().Data;

                    View.AddMessage(new Item(fileName)
                    {
                        CheckResult = CheckRuleResult.Success,
                        Text = $"Файл {Path.GetFileName(fileName)} расшифрован успешно.",
                        Data = ""
                    });

                    // These buttons are made visible only on this success path.
                    View.SkipPrintVisible(true);
                    View.SaveOggVisible(true);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Compares the package header with the exam and reports each mismatch as a warning row. A
        /// missing header gives error 306 and stops. Otherwise the date (303), region (304) and
        /// subject (305) are checked independently, so one file can get up to three rows.
        /// </summary>
        public void CheckVoiceEvvetia(DataEvvetia evvetia, ExamInfo ei)
        {
            // When this is null the region check is skipped entirely.
            var keys = AppConfigContainer.GetContainerMetadata();
            // The exam info is read again even though ei is passed in. This copy supplies the
            // alternative date for the date check and the key name in every message.
            var currentExamInfo = Events.GetExamInfo();

            string regionStr = $"{evvetia.Header?.Region:00} - {evvetia.Header?.Region.GetRegionName()}";
            string sublectStr = $"{evvetia.Header?.SubjectCode:00} - {evvetia.Header?.SubjectCode.GetSubjectName()}";
            string keyName = Path.GetFileName(currentExamInfo.KeyFileName);

            if (evvetia.Header == null)
            {
                View.AddMessage(new Item(evvetia.EvvetiaName)
                {
                    CheckResult = CheckRuleResult.Warning,
                    Text = $"{Path.GetFileName(evvetia.EvvetiaName)}. {EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaIncorrectData)}",
                    DataError = new DataError
                    {
                        Title = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                        RedText = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                        Header = "Код ошибки 306. Неправильный формат файла.",
                        Text = $"\r\nПригласите технического специалиста. Дальнейшие действия:\r\n" +
                               "1. Выполните перезапуск станции и загрузите аудиофайл с КИМ после активации ключа доступа к ЭМ токеном члена ГЭК.\r\n" +
                               "2. Для выбора другого ключа доступа к ЭМ используйте ссылку  \"Изменить ключ\".\r\n" +
                               "При обращении на горячую линию необходимо сообщить следующие сведения:\r\n" +
                               $"    Код ошибки: «306»;\r\n" +
                               $"    Регион ЭМ: {regionStr}\r\n" +
                               $"    Дата экзамена КИМ: {evvetia.Header?.ExamDate:dd.MM.yyyy}\r\n" +
                               $"    Код предмета КИМ: {sublectStr}\r\n" +
                               $"    Наименование ключа: {keyName}",
                    },
                    Data = ""
                });
                return;
            }

            // The date passes if it equals either the exam date or the alternative date. With exam
            // date 30.05 and alternative 01.06, a header dated 01.06 passes and one dated 31.05 is
            // warned.
            if (evvetia.Header.ExamDate != ei.ExamDateDate && evvetia.Header.ExamDate != currentExamInfo.AlternativeExamDate)
            {
                View.AddMessage(new Item(evvetia.EvvetiaName)
                {
                    CheckResult = CheckRuleResult.Warning,
                    Text = $"{Path.GetFileName(evvetia.EvvetiaName)}. {EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaExamDate)}",
                    DataError = new DataError
                    {
                        Title = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                        RedText = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                        Header = "Код ошибки 303. Дата ЭМ не соответствует дате экзамена на станции.",
                        Text = $"\r\nПригласите технического специалиста. Дальнейшие действия:\r\n" +
                               "1. Выполните перезапуск станции и загрузите аудиофайл с КИМ после активации ключа доступа к ЭМ токеном члена ГЭК.\r\n" +
                               "2. Для выбора другого ключа доступа к ЭМ используйте ссылку  \"Изменить ключ\".\r\n" +
                               "При обращении на горячую линию необходимо сообщить следующие сведения:\r\n" +
                               $"    Код ошибки: «303»;\r\n" +
                               $"    Регион ЭМ: {regionStr}\r\n" +
                               $"    Дата экзамена КИМ: {evvetia.Header.ExamDate:dd.MM.yyyy}\r\n" +
                               $"    Код предмета КИМ: {sublectStr}\r\n" +
                               $"    Наименование ключа: {keyName}",
                    },
                    Data = ""
                });
            }

            // With keys.RegionCode 7 and header region 50 the 304 row is added. With equal codes
            // or null keys nothing is added.
            if (keys != null && evvetia.Header.Region != keys.RegionCode)
            {
                View.AddMessage(new Item(evvetia.EvvetiaName)
                {
                    CheckResult = CheckRuleResult.Warning,
                    Text = $"{Path.GetFileName(evvetia.EvvetiaName)}. {EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaWrongRegion)}",
                    DataError = new DataError
                    {
                        Title = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                        RedText = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                        Header = "Код ошибки 304. ЭМ предназначен для другого региона",
                        Text = $"\r\nПригласите технического специалиста. Дальнейшие действия:\r\n" +
                               "1. Выполните перезапуск станции и загрузите аудиофайл с КИМ после активации ключа доступа к ЭМ токеном члена ГЭК.\r\n" +
                               "2. Для выбора другого ключа доступа к ЭМ используйте ссылку  \"Изменить ключ\".\r\n" +
                               "При обращении на горячую линию необходимо сообщить следующие сведения:\r\n" +
                               $"    Код ошибки: «304»;\r\n" +
                               $"    Регион ЭМ: {regionStr}\r\n" +
                               $"    Дата экзамена КИМ: {evvetia.Header.ExamDate:dd.MM.yyyy}\r\n" +
                               $"    Код предмета КИМ: {sublectStr}\r\n" +
                               $"    Наименование ключа: {keyName}",
                    },
                    Data = ""
                });
            }

            // The subject is compared only with the passed ei. For example, header subject 9
            // against exam subject 9 passes.
            if (evvetia.Header.SubjectCode != ei.SubjectCode)
            {
                View.AddMessage(new Item(evvetia.EvvetiaName)
                {
                    CheckResult = CheckRuleResult.Warning,
                    Text = $"{Path.GetFileName(evvetia.EvvetiaName)}. {EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaWrongSubject)}",
                    DataError = new DataError
                    {
                        Title = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                        RedText = $"Аудиофайл с КИМ {Path.GetFileName(evvetia.EvvetiaName)} не может быть расшифрован",
                        Header = "Код ошибки 305. ЭМ предназначен для другого предмета",
                        Text = $"\r\nПригласите технического специалиста. Дальнейшие действия:\r\n" +
                               "1. Выполните перезапуск станции и загрузите аудиофайл с КИМ после активации ключа доступа к ЭМ токеном члена ГЭК.\r\n" +
                               "2. Для выбора другого ключа доступа к ЭМ используйте ссылку  \"Изменить ключ\".\r\n" +
                               "При обращении на горячую линию необходимо сообщить следующие сведения:\r\n" +
                               $"    Код ошибки: «305»;\r\n" +
                               $"    Регион ЭМ: {regionStr}\r\n" +
                               $"    Дата экзамена КИМ: {evvetia.Header.ExamDate:dd.MM.yyyy}\r\n" +
                               $"    Код предмета КИМ: {sublectStr}\r\n" +
                               $"    Наименование ключа: {keyName}",
                    },
                    Data = ""
                });
            }

        }

        /// <summary>
        /// The listening step plays audio only if a decryption has already filled
        /// ListeningContainer.File. Otherwise it shows a missing-file warning.
        /// </summary>
        private void View_OnGoToListening()
        {
            ToStep(typeof(ListeningPresenter));
        }

        /// <summary>
        /// Runs each time the step is shown. The form is rebuilt from the additional-print info
        /// that is not yet completed, and the participant limit comes from the app configuration.
        /// </summary>
        public override void DisplayStep()
        {
            base.DisplayStep();
            Events.IsOrganizatorStarted = true;
            View.SetupForm(Events.GetNotCompletedAdditionalPrintInfo());
            Logger.LoggerState(this, "View.SetupForm(Events.GetAdditionalPrintInfo())");
            View.RefreshTokenStatus();
            View.SetParticipantCount(AppConfigContainer.GetMaxParticipantCount());

            View.ShowListening(Events.UseListening());
        }

        /// <summary>
        /// Done once the exam is complete or a print has finished. ViewOnOnPrint clears
        /// IsPrintComplete before each print attempt.
        /// </summary>
        public override bool IsStepCompleted
        {
            get
            {
                return Events.IsCompleteExam || Events.IsPrintComplete;
            }
        }

        /// <summary>
        /// Each failed check returns without moving: first form validation, which shows its own
        /// messages, then the manager's print permission with an error box. The reserve-media
        /// reminder only informs, and ToNextStep runs after it.
        /// </summary>
        private void ViewOnOnPrint()
        {
            if (!View.ValidateForm(checkMsg: true))
            {
                return;
            }

            // This is reset before the permission check, so a refused print also leaves
            // IsPrintComplete false.
            Events.IsPrintComplete = false;
            if (!_evvetiaManager.CanPrint())
            {
                System.Windows.Forms.MessageBox.Show(_uiManager.CantPrintText, "Ошибка", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            if (Events.IsCd() || Events.IsUsb())
            {
                // For example, wave code 12 at a reserve auditorium shows the reminder. Wave code
                // 90, or a non-reserve auditorium, does not.
                if (Events.GetCurrentExamInfo().WaveCode < 90 &&
                    Events.GetCurrentExamInfo().AuditoriumInfo.IsReserve)
                {
                    System.Windows.Forms.MessageBox.Show("Напоминаем, что печать ЭМ должна выполняться с резервного ранее неиспользованного носителя с материалами.",
                        "Использование резервной станции", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }


            ToNextStep();
        }


        private void ViewOnOnCheckToken()
        {
        }
    }
}
