/*
 * Drives the wizard step shown once printing ends. On display it refreshes statistics, lists the
 * printed items, sets whether the listening and scan controls are visible, and sends the
 * auditorium's printed count to the exam service. With the wizard buttons hidden, the view's
 * events drive navigation: to scan preview, to listening, back to the token check for an
 * additional run, or onward after completing the exam. State is shared through Events, whose
 * exam-completion flag decides whether this step counts as done.
 */
namespace Evvetia.Print.Client.Core.Wizard.MVP
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using Evvetia.Common.AutofacImpl;
    using Evvetia.Common.MVP.Wizard;
    using Evvetia.Print.Client.Core.Core.Common;
    using Evvetia.Print.Client.Core.Core.Loggers;
    using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
    using Evvetia.Print.Datasource.Data;
    using Evvetia.Print.Datasource.Enum;

    using Scanner.Engine.Interfaces;

    public class PrintEvvetiaCompletePresenter : PrintWizardPresenterBase<IPrintEvvetiaCompleteView>
    {
        /// <summary>
        /// Resolved once in the constructor; supplies this step's caption and description.
        /// </summary>
        private readonly IAdditionalPrintUiManager _uiManager;

        public override string StepName => _uiManager.Caption;

        public override string Description => _uiManager.Description;

        public override bool ShowActivePrinter => true;

        public override bool WizardButtonsIsVisible => false;

        public override bool FinishPrintIsVisible => true;

        public override async void DisplayStep()
        {
            base.DisplayStep();

            View.RefreshStatistic();

            // A null result becomes an empty list, so the relabelling and binding below run over
            // no items instead of failing.
            var kims = AutofacBuilder.Get<Services.IPrinterService>().GetPrintEvvetiaStatistics() ?? new System.Collections.Generic.List<PrintDocumentInfo>();

            // LosfEvvetia entries are relabelled as ArmEvvetia before display, so the bound list shows the
            // two types as one.
            foreach (var evvetia in kims.Where(x => x.ImageType == ImageType.LosfEvvetia))
            {
                evvetia.ImageType = ImageType.ArmEvvetia;
            }

            // Bound in ascending EvvetiaNumber order, so items returned as 3, 1, 2 are shown as 1,
            // 2, 3.
            View.BindPrintedItems(kims.OrderBy(c => c.EvvetiaNumber).ToList());

            View.SetVisibleListening(Events.UseListening());
            View.SetScanVisible(Events.IsScanAllowed());

            // async void: an exception thrown here is not caught by any caller, so it is logged
            // here, as the scan handler does for the same call.
            try
            {
                await UpdateScanExam();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
            }
        }

        public PrintEvvetiaCompletePresenter(Type form, WizardType wizardType)
            : base(form, wizardType)
        {
            // Handlers are subscribed once per presenter instance, so each view event reaches one
            // handler even though DisplayStep may run many times.
            _uiManager = AutofacBuilder.Get<IAdditionalPrintUiManager>();

            View.OnAdditionalPrint += ViewOnOnAdditionalPrint;
            View.OnCompleteExam += ViewOnOnCompleteExam;

            View.OnListening += View_OnListening;
            View.OnScan += View_OnScan;
        }

        private async void View_OnScan()
        {
            try
            {
                await UpdateScanExam();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
            }

            // Navigation happens even when the update failed, because the catch only logs and lets
            // execution continue.
            ToStep("Evvetia.Print.Scanning.Wizard.Presenters.ScanPreviewPresenter");
        }

        /// <summary>
        /// Does nothing when scanning is not allowed. When the exam service finds no auditory,
        /// nothing is written. Otherwise the participant count comes from configuration and Printed
        /// is the number of items printed successfully, e.g. 12 successful prints give Printed =
        /// 12.
        /// </summary>
        private static async Task UpdateScanExam()
        {
            if (Events.IsScanAllowed())
            {
                var exam = Events.GetExamInfo();

                var printed = Events.GetKimsPrintedSuccessfully().Length;

                var examService = AutofacBuilder.Get<IExamService>();
                var examView = await examService.GetExamAsync(exam.WaveCode, exam.SubjectCode, exam.ExamDateDate);
                var auditory = await examService.GetAuditoryAsync(examView.Id, exam.AuditoriumInfo.AuditoriumCode);
                if (auditory != null)
                {
                    auditory.ParticipantCount = AppConfigContainer.GetMaxParticipantCount();
                    auditory.Printed = printed;
                    await examService.AddOrUpdateAuditory(auditory);
                }
            }
        }

        private void View_OnListening()
        {
            ToStep(typeof(ListeningPresenter));
        }

        public override bool IsStepCompleted => Events.IsCompleteExam;

        private void ViewOnOnAdditionalPrint()
        {
            // An additional run is opened unless one is still unfinished; its count is entered on
            // the token check step, where a zero count asks for it.
            if (Events.GetNotCompletedAdditionalPrintInfo() == null)
            {
                Events.SaveAdditionalPrintInfo(new AdditionalPrintInfo { Reason = AdditionalPrintReason.Default, ParticipantsCount = 0 });
            }

            // Clearing these flags and undoing exam completion makes IsStepCompleted false and
            // sends the wizard through printing again.
            Events.IsAdditionalPrintComplete = false;
            Events.IsPrintComplete = false;
            Events.DecopleteExam();
            ToStep(typeof(CheckTokenPresenter));
        }

        private void ViewOnOnCompleteExam()
        {
            // Completion is set first, so IsStepCompleted already reads true when the wizard moves
            // on.
            Events.CompleteExam();
            ToNextStep();
        }
    }
}
