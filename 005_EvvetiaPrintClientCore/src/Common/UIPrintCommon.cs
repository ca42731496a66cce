/*
 * Asks the operator whether a printed KIM copy came out correctly, then records the answer on the
 * PrintDocumentInfo and in the journal. After either answer it logs the print through
 * LogPrintDone. That method marks additional prints and counts them only when the copy was
 * accepted. A static document-name guard stops a second confirmation for the same document while
 * one is in progress.
 */
using System;
using Evvetia.Common.Extensions;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Properties;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Enum;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Common.AutofacImpl;
using System.Windows.Forms;
using Evvetia.Common;
using Evvetia.Common.Helper;
using Evvetia.Print.Client.Core.Core.Loggers;

namespace Evvetia.Print.Client.Core.Common
{
	public class UIPrintCommon
	{
		/// <summary>
		/// Resolved from Autofac on first use and cached in the static field.
		/// </summary>
		private static ILogger _logger;
		/// <summary>
		/// Holds the name of the document currently being confirmed; cleared in the finally block.
		/// </summary>
		private static string _confirmDocumentName;

		public static ILogger Logger
		{
			get { return _logger ?? (_logger = AutofacBuilder.Get<ILogger>()); }
		}

		/// <summary>
		/// Запрос подтверждения корректной печати кима
		/// </summary>
		public static DialogResult? ConfirmEvvetia(Control ctrl, PrintDocumentInfo info)
		{
			DialogResult? result = null;
			// A null info and a repeat request for the document already being confirmed both
			// return null without showing a dialog.
			if (info == null || (_confirmDocumentName != null && _confirmDocumentName == info.DocumentName))
			{
				Logger.Error("info is null", true);
				return result;
			}
			try
			{
				_confirmDocumentName = info.DocumentName;
				Logger.Info($"Запрашиваем у пользователя корректность печати кима {info.DocumentName}");
				var confirmPresenter = AutofacBuilder.Get<EvvetiaWindowPresenter>();
				confirmPresenter.SetText($"ЭМ с КИМ №{info.DocumentName} отправлен на печать", "Проверьте качество напечатанного экземпляра ЭМ после завершения печати.\nЭкземпляр напечатан корректно?\n\n",
					Resources.AdditionalEvvetiaError);
				
				ctrl.DoInvoke(() =>
				{
					result = FormViewer.ShowModal(ctrl, confirmPresenter.ViewControl,
						$"Подтверждение печати  №{info.DocumentName}", null,
						FormBorderStyle.FixedSingle, confirmPresenter.GetSize());

				// Any answer other than Yes, including closing the dialog, marks the copy as
				// rejected (Resend: printed, counted as a failed copy and printed again) and shows
				// the stop-printing warning.
				if (result == DialogResult.Yes)
				{
					Logger.Info($"Пользователь пометил КИМ {info.DocumentName} как корректный");
					info.PrintDocumentStatus = PrintDocumentStatus.Total;
					info.ImageType = ImageType.Normal;
					info.StatusMessage = "Успешно напечатан";
					info.PrintStatusDate = DateTime.Now;
							

					AutofacBuilder.Get<LoggerLournalRepository>()
									.Add(LoggerLournal
										.Set(ActionEnum.StudentPrintedIsOK, $"Номер КИМ {info.DocumentName}"));

				}
				else
				{
					Logger.Info($"Пользователь пометил КИМ {info.DocumentName} как бракованный");
					info.PrintDocumentStatus = PrintDocumentStatus.Resend;
					info.StatusMessage = "Забракован";
					info.ImageType = ImageType.Bad;
					info.PrintStatusDate = DateTime.Now;
					AutofacBuilder.Get<LoggerLournalRepository>()
						.Add(LoggerLournal.Set(ActionEnum.StudentPrintedIsBad, $"Номер КИМ {info.DocumentName}"));
					const string error = "ВНИМАНИЕ !!!\n\nПечать ЭМ остановлена из-за некорректности последнего напечатанного ЭМ.\nУстраните возникшие неисправности и продолжите печать.\n\nПри необходимости пригласите в аудиторию технического специалиста.\n";
					MessageBox.Show(ctrl, error, "Печать ЭМ остановлена",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				// Runs after the status fields are set, so the print log and the additional-print
				// count see the final status.
				LogPrintDone(info);
				// Abort first goes through the rejection branch above, then adds this extra
				// journal entry.
				if (result == DialogResult.Abort)
				{
					AutofacBuilder.Get<LoggerLournalRepository>()
								.Add(LoggerLournal.Set(ActionEnum.StationInfoOkBtnClick));
				}
				});
			}
			catch (Exception ex)
			{
				Logger.Error(ex, true);
			}
			finally
			{
				// Cleared even after an exception, so a later confirmation of the same document is
				// not refused.
				_confirmDocumentName = null;
			}
			
			return result;
		}

		public static void LogPrintDone(PrintDocumentInfo info)
		{
			var additionalPrintInfo = Events.GetNotCompletedAdditionalPrintInfo();
			// Overwrites the PrintStatusDate set during confirmation with the current time.
			info.PrintDate = info.PrintStatusDate = DateTime.Now;
			info.IsAdditionalPrint = additionalPrintInfo != null;
			info.Reason = additionalPrintInfo?.Reason;
			Events.LogPrintDone(ActionEnum.PrintEvvetia, info);

			AutofacBuilder.Get<LoggerLournalRepository>()
							.Add(LoggerLournal.Set(additionalPrintInfo == null ? ActionEnum.StudentPrinted : ActionEnum.StudentAdditionalPrinted, info));

			// Only accepted copies count. If PrintedCount is 2 and the copy is Total, 3 is saved;
			// a Resend copy leaves it at 2.
			if (info.PrintDocumentStatus == PrintDocumentStatus.Total && additionalPrintInfo != null)
			{
				additionalPrintInfo.PrintedCount++;
				Events.SaveAdditionalPrintInfo(additionalPrintInfo);
			}
		}

		/// <summary>
		/// Looks up the stored info by kimname, stamps the dates and name, then delegates to the
		/// overload above, which stamps the dates again.
		/// </summary>
		public static void LogPrintDone(string kimname)
		{
			var info = Events.GetPrintDocumentInfo(ActionEnum.PrintEvvetia, kimname);
			info.PrintDate = info.PrintStatusDate = DateTime.Now;
			info.DocumentName = kimname;
			LogPrintDone(info);
		}
	}
}
