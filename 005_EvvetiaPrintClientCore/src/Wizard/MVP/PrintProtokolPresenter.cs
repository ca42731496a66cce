/*
 * Prints the exam protocol as the closing wizard step and, where scanning is allowed, records in
 * the exam service that the protocol was saved. Showing the step marks the exam complete and
 * refreshes the results and statistics. The print button hooks the printer service's result events
 * and starts printing. The success and error handlers record the outcome through Events and update
 * the view. IsStepCompleted always returns false, so this step never reports itself done.
 */
#region using

using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Evvetia.Common;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Common.AutofacImpl;
using CommonServiceLocator;
using Evvetia.Print.Client.Core.Services;
using Scanner.Engine.Interfaces;
using Evvetia.Print.Datasource.Data;
using Logger = Evvetia.Common.Entitis.Logger;

#endregion

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
    public class PrintProtokolPresenter : PrintWizardPresenterBase<IPrintProtokolView>
    {
        public override string StepName
        {
            get
            {
                return "Печать протокола";
            }
        }

        /// <summary>
        /// Built anew on each read. The line saying the back button will become unavailable is
        /// added only when scanning is not allowed.
        /// </summary>
        public override string Description
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Протокол проведения экзамена должен формироваться после завершения экзамена.");
                sb.AppendLine("Если Вы случайно попали в этот раздел до завершения экзамена, то нажмите кнопку \"Назад\".");
                if (!Events.IsScanAllowed())
                {
                    sb.AppendLine("После печати протокола кнопка \"Назад\" станет недоступна.");
                }
                return sb.ToString();
            }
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

       

        public override bool IsStepCompleted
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
                return false;
            }
        }

        public PrintProtokolPresenter(Type form, WizardType wizardType)
            : base(form, wizardType)
        {
            View.OnBack += ViewOnOnBack;
            View.OnPrintProtokol += ViewOnOnPrintProtokol;
        }

        /// <summary>
        /// CompleteExam is called on every display, so opening this step is enough to mark the exam
        /// complete.
        /// </summary>
        public override void DisplayStep()
        {
            base.DisplayStep();
            Events.CompleteExam();
            View.RefreshPrintProtokolResult();
            View.RefreshStatistic();
            var examInfo = Events.GetExamInfo();
            // The calibration page is shown only when the UI manager reports IsEge and the exam's
            // subject is not a voice exam.
            bool useEgeVideo = AutofacBuilder.Get<IUIManager>().IsEge && !Events.IsVoiceExam(examInfo.SubjectCode);
            View.SetVisibleCalibrationPage(useEgeVideo);
        }

        private void ViewOnOnBack()
        {
            ToBackStep();
        }

        /// <summary>
        /// The handlers are taken off before they are added, so each click on the same printer
        /// service instance invokes them once. This is async void, so exceptions from the
        /// exam service calls are logged here, as no caller observes them.
        /// </summary>
        private async void ViewOnOnPrintProtokol()
        {
            IPrinterService printerService = AutofacBuilder.Get<IPrinterService>();
            printerService.OnEvvetiaProtokolPrintSuccess -= PrinterServiceOnOnProtokolPrintSuccess;
            printerService.OnEvvetiaProtokolPrintError -= printerService_OnProtokolPrintError;
            printerService.OnEvvetiaProtokolPrintSuccess += PrinterServiceOnOnProtokolPrintSuccess;
            printerService.OnEvvetiaProtokolPrintError += printerService_OnProtokolPrintError;
            printerService.PrintEvvetiaProtocol();

            // The print has ended by now (its result handlers run before PrintEvvetiaProtocol
            // returns), so the protocol is marked as saved only when it was printed.
            if (Events.IsScanAllowed() && Events.GetExamInfo().ProtocolPrinted)
            {
                ExamInfo examInfo = Events.GetExamInfo();
                IExamService examService = ServiceLocator.Current.GetInstance<IExamService>();
                try
                {
                    // The exam record is found by wave code, subject code and exam date. Its Id is
                    // what SetProtocolWasSaved marks.
                    Scanner.Engine.Dto.ExamView view = await  examService.GetExamAsync(examInfo.WaveCode, examInfo.SubjectCode, examInfo.ExamDateDate);
                    await examService.SetProtocolWasSaved(view.Id, true);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, true);
                }
            }

           
        }

        /// <summary>
        /// Records the failure with the message prefixed and tells the view the print failed.
        /// Unlike the success path, it neither refreshes the results nor locks the station info.
        /// </summary>
        private void printerService_OnProtokolPrintError(string message)
        {
            // The false flag records the protocol as not printed. The scan-allowed branch in
            // ViewOnOnPrintProtokol checks the printed flag.
            Events.ProtocolPrinted("Ошибка печати протокола: " + message, false);
            AutofacBuilder.Get<IEnvironmentService>().AsyncRun(() =>
            {
                Logger.LoggerState(this, "printerService_OnProtokolPrintError(string message)", false, $"Ошибка печати протокола: {message}");
            });
            View.ProtokolPrintComplete(false);
        }

        /// <summary>
        /// A print broken off by the user also arrives here. breakByUser switches the message and
        /// sets the printed flag and view result to false.
        /// </summary>
        private async void PrinterServiceOnOnProtokolPrintSuccess(PrintDocumentInfo printDocumentInfo, bool breakByUser)
        {
            ExamInfo examInfo = Events.GetExamInfo();


            Events.ProtocolPrinted(breakByUser ? "Протокол не напечатан" : "Протокол напечатан успешно", !breakByUser);
            View.ProtokolPrintComplete(!breakByUser);
            View.RefreshPrintProtokolResult();
            // Station info is locked after any print that reaches this handler, whether it
            // finished or the user broke it off.
            Events.LockStationInfo();
            


            // The log call runs in the background, so the handler does not wait for it.
            AutofacBuilder.Get<IEnvironmentService>().AsyncRun(() =>
            {
                Logger.LoggerState(this, "PrinterServiceOnOnProtokolPrintSuccess(PrintDocumentInfo printDocumentInfo, bool b1)", !breakByUser, "Протокол напечатан успешно");
            });
        }
    }
}
