/*
 * Drives the client's printing steps (a calibration sheet, a print-range check page, a subject
 * test page, the auditory readiness protocol and the Evvetia protocol), plus lookups and clears of
 * recorded print statistics kept in Events. Each print method builds a PDF or protocol controller
 * and subscribes private handlers to its completion and error callbacks. Those handlers forward to
 * this service's public success and error events, and some also write a LoggerLournal entry. Retry
 * prompts raised by the PDF controllers are shown modally on the owner window's UI thread. The
 * readiness protocol refuses to print until a test print has been recorded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Foxit.PDF.Printing;
using Evvetia.Common;
using Evvetia.Common.Extensions;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.WMI;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Core.PrinterControllers;
using Evvetia.Print.Client.Core.Interfaces.Reports;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Repository;

namespace Evvetia.Print.Client.Core.Services
{
    public class PrinterService : IPrinterService
	{
		private readonly ILogger _logger;
		private readonly IWmiService _wmiService;
		private readonly IConfigurator _configurator;
		private readonly ICheckRequirementsUiManager _uiManager;
		private readonly IEvvetiaManager _evvetiaManager;
        private readonly IProtocol0101Source _protocol0101Source;
        private readonly IProtocol23Source _protocol23Source;
        private readonly IProtocol2301Source _protocol2301Source;

        /// <summary>
        /// Fixed user-facing text listing likely printer causes of a failed print (switched off,
        /// disconnected, no paper, empty cartridge) and asking the user to fix them and retry.
        /// </summary>
        public string MessageWait => "Не удается напечатать документ. Возможные причины:\n\r - принтер выключен;\n\r - принтер не подключен к компьютеру;\n\r - отсутствует бумага;\n\r - закончился картридж.\n\r Печать прервана, устраните проблему и повторите действия.";

        public IProtocol0101Source Protocol0101Source { get; private set; }
        public IProtocol23Source Protocol23Source { get; private set; }
        public IProtocol2301Source Protocol2301Source { get; private set; }

        /// <summary>
        /// Every public event starts with an empty handler, so raising it with no subscribers does
        /// not throw.
        /// </summary>
        public event Action<string> OnTestPrintError = b => { };
        public event Action<PrintDocumentInfo, bool> OnTestPrintSuccess = (b, c) => { };

        public event Action<string> OnPrintRangeError = b => { };
        public event Action<PrintDocumentInfo, bool> OnPrintRangeSuccess = (b, c) => { };

        public event Action<string> OnTechProtokolPrintError = b => { };
        public event Action<PrintDocumentInfo, bool> OnTechProtokolPrintSuccess = (b, c) => { };

        public event Action<string> OnEvvetiaProtokolPrintError = b => { };
        public event Action<PrintDocumentInfo, bool> OnEvvetiaProtokolPrintSuccess = (b, c) => { };


        public PrinterService(ILogger logger, 
            IWmiService wmiService, 
            IConfigurator configurator, 
            ICheckRequirementsUiManager uiManager, 
            IEvvetiaManager evvetiaManager,
            IProtocol0101Source protocol0101Source,
            IProtocol23Source protocol23Source,
            IProtocol2301Source protocol2301Source)
		{
			_logger = logger;
			_wmiService = wmiService;
			_configurator = configurator;
			_uiManager = uiManager;
			_evvetiaManager = evvetiaManager;
            // The protocol sources passed in are stored only in these public properties.
            Protocol0101Source = protocol0101Source;
            Protocol23Source = protocol23Source;
            Protocol2301Source = protocol2301Source;
        }

		/// <summary>
		/// Looks up the recorded test-page print for the currently configured printer;
		/// PrintTechReadyProtocol treats a null result as "no test print done yet".
		/// </summary>
		public PrintedDocument GetTestPrintStatistics()
		{
			return Events.AuditoryPrintedDocument(ActionEnum.Print_TestPage, _configurator.Printer.GetPrinter());
		}

		public PrintedDocument GetProtokolSaveStatistics()
		{
			return Events.AuditoryPrintedDocument(ActionEnum.Protocol_DownLoaded, _configurator.Printer.GetPrinter());
		}

		public PrintedDocument GetProtokolPrintStatistics()
		{
			return Events.AuditoryPrintedDocument(ActionEnum.Protocol_Printed, _configurator.Printer.GetPrinter());
		}

		public PrintedDocument GetRangePrintStatistics()
		{
			return Events.AuditoryPrintedDocument(ActionEnum.Print_TestRangePage, _configurator.Printer.GetPrinter());
		}

		/// <summary>
		/// Deletes the recorded print-range entries, so the range check has to be recorded again.
		/// </summary>
		public void ClearPrintRangeStatistics()
		{
			Events.RemovePrintedDocument(ActionEnum.Print_TestRangePage);
		}

		public void ClearPrintProtokol()
		{
			Events.RemovePrintedDocument(ActionEnum.Protocol_Printed);
		}

		public void ClearTechReadyProtocolSaved()
		{
			Events.RemovePrintedDocument(ActionEnum.Protocol_DownLoaded);
		}

		public List<PrintDocumentInfo> GetPrintEvvetiaStatistics()
		{
			return Events.GetPrintDocumentInfo(ActionEnum.Print_EvvetiaCodes);
		}

		public List<string> GetLocalPrinters()
		{
			// For example, with printers ["A","B"] and configured printer "C", the configuration
			// is reset to null, and because there are two printers a placeholder is put first,
			// returning three entries.
			var printers = _wmiService.FindLocalPrinters(true).ToList();

			// The membership check runs before the placeholder is inserted, so the placeholder
			// text can never count as the configured printer.
			if (!printers.Contains(_configurator.Printer.GetPrinter()))
			{
				_configurator.Printer.SetPrinter(null);
			}

			// With exactly one printer no placeholder is added, so the single printer is the only
			// entry.
			if (printers.Count > 1)
			{
				printers.Insert(0, "Выберите принтер ...");
			}

			return printers;
		}

		public bool CheckPrinterIsLocal(string printerName)
		{
			// Queries with false, where GetLocalPrinters passes true, so the two lists can differ.
			return _wmiService.FindLocalPrinters(false).Contains(printerName);
		}

		public void PrintCalibrationSheet()
		{
			// Resolves the configurator from the container, not the injected field. No completion
			// or error handlers are attached, so the result is not reported and any exception
			// reaches the caller.
			var printController = new PrintPdfController(OrientationType.orientationLandscape);

			var pages = new List<byte[]> { CheckRequirementsPresenter.GetPrintRangePage(AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter(true)) };
			printController.PrintDocument(pages, @"Калибровочный лист", out _);
		}
        
		/// <summary>
		/// Returns true whenever PrintDocument returns without throwing; its return value is
		/// ignored. The print outcome reaches callers through the OnPrintRangeSuccess and
		/// OnPrintRangeError events fired by the subscribed handlers.
		/// </summary>
		public bool TryTestRange(byte[] printRangePage)
		{
			try
			{
				_logger.Info($" printRangePage.Length - {printRangePage.Length}");

				var printController = new PrintPdfController(OrientationType.orientationLandscape);

				printController.OnPrintComplete += Printer_OnPrintRangeComplete;
				printController.OnPrintError += Printer_OnPrintRangeError;
				// The controller asks whether to retry. The prompt runs on the owner window's
				// thread through DoInvoke, and the answer stays false unless the dialog closes
				// with Retry.
				printController.ActionMessage += (title, message) =>
				{
					var result = false;

					_configurator.Application.Owner.DoInvoke(() =>
					{
						using (var form = new ContinueRetryForm(title, message, SystemIcons.Warning))
							result = form.ShowDialog(_configurator.Application.Owner) == DialogResult.Retry;
					});

					return result;
				};

				_logger.LoggerState(this, nameof(TryTestRange));

				var pages = new List<byte[]> { printRangePage };

				printController.PrintDocument(pages, @"Проверка границ печати", out _);
				_logger.LoggerState(this, nameof(TryTestRange), true, "Отправка на печать");

				return true;
			}
			catch (PrinterUnavailableException ex)
			{
				_logger.Error(ex);
				// Only printer unavailability is reported through OnPrintRangeError; any other
				// exception is logged and the method returns false silently.
				OnPrintRangeError?.Invoke($"Печать выполнена с ошибками:\n\r{ex.Message}");
			}
			catch (Exception ex)
			{
				_logger.Error(ex);
			}

			return false;
		}

        private void Printer_OnPrintRangeComplete(PrintDocumentInfo info, bool breakByUser)
		{
			var testRangeSuccessText = _uiManager.TestRangeSuccessText;
			// The status shown to the user is the configured success text followed immediately by
			// the print date.
			info.StatusMessage = testRangeSuccessText + info.PrintDate.ToString();

			OnPrintRangeSuccess(info, breakByUser);
			_logger.LoggerState(this, "Printer_OnPrintRangeComplete()", true, "Проверка границ печати выполнена успешно");
		}

		private void Printer_OnPrintRangeError(PrintDocumentInfo info)
		{
			// Raises the error event first, then records the failed attempt under
			// Print_TestRangePage in the logger journal.
			OnPrintRangeError.Invoke($"Печать выполнена с ошибками:\n\r{info.StatusMessage}");

			var printerService = AutofacBuilder.Get<LoggerLournalRepository>();
			printerService.Add(LoggerLournal.Set(ActionEnum.Print_TestRangePage, info));
		}

		/// <summary>
		/// Fetches the test page PDF for the current exam's subject code and returns
		/// PrintDocument's own result. Failures from either exception branch are reported through
		/// OnTestPrintError.
		/// </summary>
		public bool TryTestPrint()
		{
			try
			{
				var examInfo = Events.GetExamInfo();

				var printController = new PrintPdfController(OrientationType.orientationPortrait);

				printController.OnPrintComplete += Printer_OnPrintComplete;
				printController.OnPrintError += Printer_OnPrintError;
				// Same retry prompt as in TryTestRange: true only when the user chooses Retry.
				printController.ActionMessage += (title, message) =>
				{
					var result = false;

					_configurator.Application.Owner.DoInvoke(() =>
					{
						using (var form = new ContinueRetryForm(title, message, SystemIcons.Warning))
							result = form.ShowDialog(_configurator.Application.Owner) == DialogResult.Retry;
					});

					return result;
				};

				var page = _evvetiaManager.GetPdfTestPageByCode(examInfo.SubjectCode);

				var pages = new List<byte[]> { page };

				var printed = printController.PrintDocument(pages, @"Тестовая страница", out _);

				return printed;
			}
			catch (PrinterUnavailableException ex)
			{
				_logger.Error(ex);
				OnTestPrintError?.Invoke("Печать выполнена с ошибками:\n\r" + ex.Message);
			}
			catch (Exception ex)
			{
				_logger.Error(ex);
				// Unlike the PrinterUnavailableException branch, this message adds a lead-in
				// saying the trial page was sent to the printer.
				OnTestPrintError?.Invoke("На принтер была отправлена пробная страница печати.\n\rПечать выполнена с ошибками:\n\r" + ex.Message);
			}

			return false;
		}

		private void Printer_OnPrintError(PrintDocumentInfo info)
		{
			// Reports the error, then journals it under Print_TestPage.
			OnTestPrintError?.Invoke("На принтер была отправлена пробная страница печати.\n\rПечать выполнена с ошибками:\n\r" + info.StatusMessage);
			var printerService = AutofacBuilder.Get<LoggerLournalRepository>();
			printerService.Add(LoggerLournal.Set(ActionEnum.Print_TestPage, info));
		}

		private void Printer_OnPrintComplete(PrintDocumentInfo info, bool breakByUser)
		{
			OnTestPrintSuccess(info, breakByUser);
		}

	    /// <summary>
	    /// Succeeds only if a test print is on record; the result otherwise comes from
	    /// ProtocolPrintController.Print, which receives this service.
	    /// </summary>
	    public bool PrintTechReadyProtocol()
	    {
	        try
	        {
	            var testStatisic = GetTestPrintStatistics();

	            if (testStatisic == null)
	            {
	                _logger.Info("Необходимо произвести тестовую печать");

	                // The message box is shown on the owner window's thread and blocks until
	                // dismissed; the method then returns false.
	                _configurator.Application.Owner.DoInvoke(() =>
	                {
	                    MessageBox.Show(
	                        _configurator.Application.Owner,
	                        "Необходимо произвести тестовую печать");
	                });

	                return false;
	            }

	            var printController = new ProtocolPrintController(_configurator, this);
	            printController.OnPrintComplete += protokol_OnPrintComplete;
	            printController.OnPrintError += protokol_OnPrintError;

	            return printController.Print();
	        }
	        catch (PrinterUnavailableException ex)
	        {
	            _logger.Error(ex);
	            OnTechProtokolPrintError(
	                $"На принтер был отправлен протокол готовности аудитории.\n\rПечать выполнена с ошибками:\n\r{ex.Message}");
	            return false;
	        }
	        catch (Exception ex)
	        {
	            _logger.Error(ex);
	            // Non-printer errors bypass OnTechProtokolPrintError and are shown directly in an
	            // ownerless message box.
	            MessageBox.Show(ex.Message);
	            return false;
	        }

	    }

	    /// <summary>
	    /// Only writes log lines: whether a printer configuration exists and, if so, the printer's
	    /// name. The inner catch logs and swallows any exception from that logging.
	    /// </summary>
	    public void MarkTechReadyProtokolNeeded()
	    {
            try
            {
                try
                {
                    _logger.Info($"AutofacBuilder.Get<IConfigurator>().Printer == null - {_configurator.Printer == null}");

                    if (_configurator.Printer != null)
	                {
	                    _logger.Info($"Задание отправлено на принтер - {_configurator.Printer.GetPrinter()}");
	                }

	            }
	            catch (Exception ex)
	            {
	                _logger.Error(ex.Message);
	                _logger.Error(ex);
	                _logger.Error(ex.StackTrace);
	            }
	        }
	        catch (Exception ex)
	        {
	            _logger.Error(ex.Message);
	            _logger.Error(ex);
	            _logger.Error(ex.StackTrace);
	            throw;
	        }
	    }

		private void protokol_OnPrintError(PrintDocumentInfo info)
		{
			OnTechProtokolPrintError(
				$"На принтер был отправлен протокол готовности аудитории.\n\rПечать выполнена с ошибками:\n\r{info.StatusMessage}");

			var printerService = AutofacBuilder.Get<LoggerLournalRepository>();
			printerService.Add(LoggerLournal.Set(ActionEnum.Protocol_Printed, info));
		}

		private void protokol_OnPrintComplete(PrintDocumentInfo info, bool breakByUser)
		{
			// The controller's status message is replaced with a fixed text saying the readiness
			// protocol was sent.
			info.StatusMessage = "На принтер отправлен протокол готовности аудитории";

			OnTechProtokolPrintSuccess(info, breakByUser);
		}

		/// <summary>
		/// Returns nothing; results come only through events. A thread abort is caught with no
		/// logging and no event. Printer unavailability raises the error event without logging, and
		/// other exceptions are both logged and raised.
		/// </summary>
		public void PrintEvvetiaProtocol()
		{
			try
			{
				var controller = new EvvetiaProtocolPrintController(_configurator, this);

				controller.OnPrintComplete += ProtokolOnOnPrintComplete;
				controller.OnPrintError += ProtokolOnOnPrintError;
				controller.Print();
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (PrinterUnavailableException ex)
			{
				OnEvvetiaProtokolPrintError(
					$"Печать выполнена с ошибками:\n\r{ex.Message}");
			}
			catch (Exception ex)
			{
				_logger.Error(ex);
				OnEvvetiaProtokolPrintError(
					$"Печать выполнена с ошибками:\n\r{ex.Message}");
			}
		}

		private void ProtokolOnOnPrintError(PrintDocumentInfo info)
		{
			// Errors go to Events.ProtocolPrinted as a failure instead of raising
			// OnEvvetiaProtokolPrintError.
			Events.ProtocolPrinted($"Печать выполнена с ошибками:\n\r{info.StatusMessage}", false);
		}

		private void ProtokolOnOnPrintComplete(PrintDocumentInfo printDocumentInfo, bool breakByUser)
		{
			// Forwards the controller's result unchanged, with no status text added.
			OnEvvetiaProtokolPrintSuccess(printDocumentInfo, breakByUser);
		}
	}

}
