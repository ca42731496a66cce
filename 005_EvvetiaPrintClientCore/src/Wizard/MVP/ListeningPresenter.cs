/*
 * Plays the decrypted listening audio as a wizard step and routes the user to print preparation,
 * scanning or exam completion. DisplayStep starts playback only when exam info exists and
 * CheckTokenPresenter has filled ListeningContainer.File. Otherwise it shows a warning and shows
 * the print-preparation control, which leads back there. The back, next and close overrides stop
 * playback whenever the base class allows leaving.
 */
using System;
using System.Drawing;
using Evvetia.Common;
using Evvetia.Common.Entitis;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Common.AutofacImpl;
using Evvetia.Print.Datasource.Data;
using CommonServiceLocator;
using Scanner.Engine.Interfaces;
using Scanner.Engine.Dto;
using Logger = Evvetia.Common.Entitis.Logger;

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
    /// <summary>
    /// Its flags hide the wizard buttons and the active printer and show the audio device and key
    /// upload controls.
    /// </summary>
    public class ListeningPresenter : PrintWizardPresenterBase<IListeningView>
    {
        public override string StepName
        {
            get
            {
                return "Воспроизведение аудио";
            }
        }

        public override string Description
        {
            get
            {
                return "Для начала воспроизведения аудиоматериалов нажмите кнопку \"Старт\".";
            }
        }

        public override bool ShowActivePrinter
        {
            get
            {
                return false;
            }
        }

        public override bool KeyUploadIsVisible
        {
            get
            {
                return true;
            }
        }

        public override bool SetListenigDeviceIsVisible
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

        public override bool WizardBreadcumbIsVisible
        {
            get
            {
                return true;
            }
        }

        public override bool ShowActiveAudioDevice
        {
            get
            {
                return true;
            }
        }

        public override bool IsDirectOnly
        {
            get
            {
                return true;
            }
        }

        public override void DisplayStep()
        {
            base.DisplayStep();
            View.ClearMessages();
            var examInfo = Events.GetExamInfo();
            // Both values are needed: File is the audio to play, and examInfo supplies the device
            // and volume passed to the view.
            if (examInfo != null && ListeningContainer.File != null)
            {

                View.SetDevice(examInfo.ListeningDevice);
                View.AddMessage(UIUtility.CreateRowItem($"Файл {ListeningContainer.FileName} расшифрован успешно.", Color.Black,
                    ImageType.Success));
                View.SetVisiblePrintPrepartion(false);
                View.Start(ListeningContainer.File, examInfo.ListeningVolume);
            }
            else
            {
                View.AddMessage(UIUtility.CreateRowItem($"Файл для воспроизведения отсутствует", Color.Black,
                    ImageType.Warning));
                View.SetVisiblePrintPrepartion(true);
            }

            // In both branches the scan button follows IsScanAllowed.
            View.SetButtons(Events.IsScanAllowed());
        }

        /// <summary>
        /// Stop runs only when the base allows the move, so a refused move keeps the audio playing.
        /// TryToNext and TryToClose follow the same pattern.
        /// </summary>
        public override bool TryToBack()
        {
            var result = base.TryToBack();
            if (result)
            {
                View.Stop();
            }

            return result;
        }

        public override bool TryToNext()
        {
            var result = base.TryToNext();
            if (result)
            {
                View.Stop();
            }

            return result;
        }

        public override bool TryToClose(string stationName)
        {
            var result = base.TryToClose(stationName);
            if (result)
            {
                View.Stop();
            }

            return result;
        }

        public ListeningPresenter(Type form, WizardType wizardType)
            : base(form, wizardType)
        {
            View.OnCompleteExam += ViewOnOnCompleteExam;
            View.OnBack += View_OnBack;
            View.OnScan += View_OnScan;
            View.OnPrintPreparation += View_OnPrintPreparation;
        }

        private void View_OnPrintPreparation()
        {
            ToStep(typeof(CheckTokenPresenter));
        }

        private void View_OnScan()
        {
            // The scanning step is named by a string, not a type, so a rename of that class is not
            // caught at compile time.
            ToStep("Evvetia.Print.Scanning.Wizard.Presenters.ScanPreviewPresenter");
        }

        private void View_OnBack()
        {
            ToBackStep();
        }

        /// <summary>
        /// PrintProtokolPresenter.DisplayStep also calls CompleteExam when it is shown.
        /// </summary>
        private void ViewOnOnCompleteExam()
        {
            Events.CompleteExam();
            ToStep(typeof(PrintProtokolPresenter));
        }

        /// <summary>
        /// The step counts as done only after the exam has been completed.
        /// </summary>
        public override bool IsStepCompleted
        {
            get
            {
                return Events.IsCompleteExam;
            }
        }
    }
}
