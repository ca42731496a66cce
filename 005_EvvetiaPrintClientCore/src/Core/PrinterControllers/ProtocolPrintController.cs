/*
 * Builds an auditorium readiness protocol PDF once, at construction, and prints it on demand
 * through a wrapped PrintPdfController, whose completion and error events are re-raised to
 * subscribers. The constructor gathers exam info, test-print statistics and, when scanning is
 * allowed, the scanner name from the check list. It fills a TechReadyProtocol from these, renders
 * it with the service's protocol source and stamps a QR code on the result. Print can only be
 * called after the constructor has finished, and the constructor throws if scanning is allowed but
 * no exam record is found.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonServiceLocator;
using Foxit.PDF.Printing;
using iTextSharp.text.pdf.qrcode;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Configurations;
using Evvetia.Common.Extensions;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Print.PdfHelper;
using Evvetia.Print.PdfHelper.Reports;
using Scanner.Engine.Interfaces;

namespace Evvetia.Print.Client.Core.Core.PrinterControllers
{
	/// <summary>
	/// Протокол-контроллер печати
	/// </summary>
	public class ProtocolPrintController
	{
		/// <summary>
		/// Событие - печать документа завершена
		/// </summary>
		public event Action<PrintDocumentInfo, bool> OnPrintComplete = (b, c) => { };

		/// <summary>
		/// Событие - возникла ошибка при печати
		/// </summary>
		public event Action<PrintDocumentInfo> OnPrintError = b => { };

		/// <summary>
		/// Created with a 90-degree orientation. Its completion and error events are forwarded
		/// through this class's own events.
		/// </summary>
		private readonly PrintPdfController _printController;

		/// <summary>
		/// Built once in the constructor, so every Print call sends the same bytes.
		/// </summary>
		private byte[] _pdfToPrint;

		public ProtocolPrintController(IConfigurator configurator, Services.IPrinterService printService)
		{
			_printController = new PrintPdfController(OrientationType.e_OrientRotate90);
			_printController.OnPrintComplete += _printController_OnPrintComplete;
			_printController.OnPrintError += _printController_OnPrintError;
			// Shows the retry dialog through the owner's DoInvoke and returns true only if the
			// user picked Retry. The flag is captured by the closure and set inside the invoked
			// delegate.
			_printController.ActionMessage = (title, message) =>
			{
				var result = false;
				configurator.Application.Owner.DoInvoke(() =>
				{
					using (var retryForm = new ContinueRetryForm(title, message, SystemIcons.Warning))
						result = retryForm.ShowDialog(configurator.Application.Owner) == DialogResult.Retry;
				});
				return result;
			};
			var examInfo = Events.GetExamInfo();
			var full = Events.GetFullPackage(examInfo);

            var printInfo = printService.GetTestPrintStatistics();

			// Left empty when scanning is not allowed, so the protocol shows no scanner.
			var scannerName = string.Empty;
            if (Events.IsScanAllowed())
			{
				var examService = ServiceLocator.Current.GetInstance<IExamService>();
				var checkRequirementsServcie = ServiceLocator.Current.GetInstance<ICheckRequirementsService>();
				var scanExam = AsyncHelper.RunSync(() => examService.GetExamAsync(examInfo.WaveCode, examInfo.SubjectCode, examInfo.ExamDateDate));
				// Scanning is allowed but no exam matches the wave, subject and date, so
				// construction fails rather than producing a protocol with no scanner data.
				if (scanExam == null)
				{
					throw new InvalidOperationException("ExamService.CurrentExam - Экзамен не проинициализирован!");
				}
				scannerName = AsyncHelper.RunSync(() => checkRequirementsServcie.GetCheckList(scanExam.Id)).ScannerName;
			}

			// Codes are zero-padded, for example region 5 becomes "05" and station 12 becomes
			// "0012". An auditorium code of 0 becomes four spaces. Examdate drops the dots, giving
			// ddMMyyyy, or stays empty when the exam is not in the repository.
			var techData = new TechReadyProtocol
			{
				Region      = examInfo.AuditoriumInfo.RegionCode.ToString("00"),
				Station     = examInfo.AuditoriumInfo.StationCode.ToString("0000"),
				MsuCode     = examInfo.AuditoriumInfo.MsuCode.ToString("000"),
				Auditorium  = examInfo.AuditoriumInfo.AuditoriumCode == 0 ? "    " : examInfo.AuditoriumInfo.AuditoriumCode.ToString("0000"),
				Subjectcode = examInfo.SubjectCode.ToString("00"),
				Examdate    = GetExamReportDate(examInfo).Replace(".", ""),
				Subjectname = examInfo.GetSubjectName(),

				Printer  = AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter(),
				Papper1  = printInfo.EvvetiaPagesCount.ToString("00"),
				Papper15 = printInfo.Evvetia15PappersNeeded.ToString("000"),
				DocumentCreate = DateTime.Now.ToString("dd.MM.yyyy в HH.mm"),

				PositionNumber = examInfo.AuditoriumInfo.PositionNumber.ToString("000"),
				IsReserve = examInfo.AuditoriumInfo.IsReserve ? "(Резерв)" : string.Empty,
				
				FullPackageFileName = full?.FullPackageFileName ?? "",
				FullPackageLoadDate = full?.LoadDate.ToString("dd.MM.yyyy HH:mm") ?? "",

				DeviceInfo  = examInfo.ListeningDevice ?? "",
				IsListening = Events.UseListening(),

				IsScanning  = Events.IsScanInAuditory( examInfo.AuditoriumInfo.RegionCode ),
				IsScanAllowed = Events.IsScanAllowed(),
				ScannerName = scannerName,

                IsEge = ConfigurationService.ConfigurationItem.ExamType == Scheduler.Core.Enums.ExamType.Exam,
			};


			// The QR code is added to the already rendered PDF, and the result replaces the stored
			// bytes.
			_pdfToPrint = BaseBuilder.CreateProtocol(techData, printService.Protocol0101Source);
            _pdfToPrint = PdfHelper.PdfHelper.AddQRCodeTOPdf(PdfEvvetiaUtility.GetProtocolQrData("0101"), _pdfToPrint, 30f, 720f, 100, 100, 19f, 19f, ErrorCorrectionLevel.L);
		}

		private void _printController_OnPrintError(PrintDocumentInfo obj)
		{
			OnPrintError?.Invoke(obj);
		}

		private void _printController_OnPrintComplete(PrintDocumentInfo obj, bool breakByUser)
		{
			OnPrintComplete?.Invoke(obj, breakByUser);
		}

		/// <summary>
		/// Returns true when printing hit an error, not when it succeeded.
		/// </summary>
		public bool Print()
		{
			bool gotError;
			_printController.PrintDocument(new List<byte[]> { _pdfToPrint }, "Протокол готовности аудитории", out gotError);
			return gotError;
		}

		/// <summary>
		/// Returns an empty string when the repository has no exam with this global id. Otherwise
		/// it formats ExamDateDate from examInfo, not from the repository record.
		/// </summary>
		public static string GetExamReportDate(ExamInfo examInfo)
		{
			var examDB = AutofacBuilder.Get<ExamRepository>();
			var exam = examDB.GetExam(examInfo.ExamGlobalId);
			if (exam == null) return string.Empty;
			return examInfo.ExamDateDate.ToString("dd.MM.yyyy");
		}
	}
}
