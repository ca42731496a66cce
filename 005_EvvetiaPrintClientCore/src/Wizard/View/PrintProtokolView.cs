/*
 * Runs the wizard page where the operator prints the exam protocol and saves the station journal.
 * The print handler asks for confirmation, ends the scan exam when scanning is allowed, checks
 * that the selected printer is installed, then raises OnPrintProtokol on the task pool behind a
 * waiting form. The presenter reports the result through ProtokolPrintComplete, which closes that
 * form and re-enables the buttons. RefreshPrintProtokolResult then switches between the pre-print
 * and finished panels using ExamInfo.ProtocolPrinted. The journal link builds a PrintProtocol from
 * exam, scan and print-log data and serializes it to a drive the user picks.
 */
using CommonServiceLocator;
using Files.Core;
using Foxit.PDF.Printing;
using Evvetia.Common;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Extensions;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.Services;
using Evvetia.Common.WMI;
using Evvetia.Creator;
using Evvetia.Entities;
using Evvetia.Extension;
using EnumExtensions = Evvetia.Common.Extensions.EnumExtensions;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Core.PrinterControllers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Repository;
using Evvetia.ProtocolEntities;
using Evvetia.ProtocolEntities.Extensions;
using Evvetia.ProtocolEntities.Items;
using Evvetia.ProtocolEntities.Protocols;
using Evvetia.Serializer.Serializer;
using Evvetia.ValidationMessage;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using Scheduler.Core.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using FileManager = Files.Core.FileManager;

namespace Evvetia.Print.Client.Core.Wizard.View
{
	public class PrintProtokolView : WizardViewBase, IPrintProtokolView, IWizardView
	{
		/// <summary>
		/// Events start with empty handlers, so raising one with no subscriber does nothing instead
		/// of throwing.
		/// </summary>
		public event Action OnPrintProtokol = () => { };

		public event Action OnBack = () => { };

		public event Action PrintPrepare = () => { };

		private readonly IUIManager _uiManager;

		/// <summary>
		/// Created anew on each print run and closed by ProtokolPrintComplete, so that callback
		/// presumes a print run has created it.
		/// </summary>
		private WaitingForm _waiting;

		private IBSerializer _serializer;

		private IContainer components;

		private Panel panel11;

		private SaveFileDialog saveFileDialog1;

		private Label label1;

		private Label lbl_Message;

		private Label label4;

		private Button btn_PrintProtokol;

		private Button btn_Back;

		private Button button1;

		private Panel pnl_Protokol;

		private LinkLabel linkLabel1;

		private Label lbl_ProtokolInfo;

		private Label lbl_MessageState;

		private Evvetia.Print.Client.Core.Wizard.Controls.StatisticControl statisticControl1;

		private Button button2;

		private LinkLabel llPrintTestPage;

		private TableLayoutPanel tableLayoutPanel1;

		private TableLayoutPanel pnl_Finish;

		private TableLayoutPanel pnl_PrintProtokol;

		private TableLayoutPanel tableLayoutPanel2;

		private TableLayoutPanel tableLayoutPanel3;

		public PrintProtokolView()
		{
			InitializeComponent();
			_uiManager = ServiceLocator.Current.GetInstance<IUIManager>();
			_serializer = ServiceLocator.Current.GetInstance<IBSerializer>();
			btn_Back.Visible = true;
			btn_PrintProtokol.Visible = true;
		}

		/// <summary>
		/// Handles the waiting form's BreakProcess event. It calls BreakProcess, writes the
		/// cancellation to the journal repository and the log on a background run, and re-enables
		/// the buttons without waiting for that logging.
		/// </summary>
		private void WaitingOnBreakProcess()
		{
			BreakProcess();
			AutofacBuilder.Get<IEnvironmentService>().AsyncRun(delegate
			{
				AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.PrintProtokol, "Отмена печати протокола"));
				Logger.LoggerState<string>(this, "WaitingOnBreakProcess()", state: false, "Отмена печати протокола");
			});
			DisableButtons(disable: false);
		}

		private void btn_Back_Click(object sender, EventArgs e)
		{
			OnBack();
		}

		/// <summary>
		/// Covers the back button and both print buttons; button2, the second back button, is not
		/// included.
		/// </summary>
		private void DisableButtons(bool disable)
		{
			EnumExtensions.DoInvoke(this, delegate
			{
				btn_Back.Enabled = !disable;
				button1.Enabled = !disable;
				btn_PrintProtokol.Enabled = !disable;
			});
		}

		/// <summary>
		/// true gives the "printed" text in green, false gives the "not printed" text in red.
		/// </summary>
		private void SetStatePrintProtokol(bool success)
		{
			lbl_MessageState.Text = ((!success) ? "Протокол проведения экзамена в аудитории не напечатан." : "Протокол проведения экзамена в аудитории напечатан.");
			lbl_MessageState.ForeColor = ((!success) ? Color.Red : Color.Green);
		}

		/// <summary>
		/// Result callback for a print started by btn_PrintProtokol_Click: shows the outcome,
		/// re-enables the buttons and closes the waiting form.
		/// </summary>
		public void ProtokolPrintComplete(bool isSuccess)
		{
			EnumExtensions.DoInvoke(this, delegate
			{
				SetStatePrintProtokol(isSuccess);
				DisableButtons(disable: false);
				_waiting.Close();
			});
		}

		/// <summary>
		/// Scan statistics are shown only when scanning is allowed for the exam.
		/// </summary>
		public void RefreshStatistic()
		{
			statisticControl1.ShowScanStatistics = Core.Loggers.Events.IsScanAllowed();
			statisticControl1.Refresh();
		}

		/// <summary>
		/// With ProtocolPrinted true, the finish panel shows and the print panel and btn_Back hide;
		/// button2 also needs scanning allowed. With false the visibility is reversed. A null
		/// status message falls back to a fixed "not printed" text.
		/// </summary>
		public void RefreshPrintProtokolResult()
		{
			EnumExtensions.DoInvoke(this, delegate
			{
				ExamInfo examInfo = Core.Loggers.Events.GetExamInfo();
				pnl_Protokol.Visible = true;
				SetStatePrintProtokol(examInfo.ProtocolPrinted);
				lbl_ProtokolInfo.Text = examInfo.ProtocolMessageStatus ?? "Протокол не напечатан";
				pnl_Finish.Visible = examInfo.ProtocolPrinted;
				button2.Visible = examInfo.ProtocolPrinted && Core.Loggers.Events.IsScanAllowed();
				pnl_PrintProtokol.Visible = !examInfo.ProtocolPrinted;
				btn_Back.Visible = !examInfo.ProtocolPrinted;
			});
		}

		/// <summary>
		/// Shared Click handler of btn_PrintProtokol and button1. As async void, an exception
		/// thrown after an await is not returned to any caller.
		/// </summary>
		private async void btn_PrintProtokol_Click(object sender, EventArgs e)
		{
			CdRomUtils cdRomUtils = new CdRomUtils();
			// When the count of processed items without warning is above zero the counts form is
			// shown, otherwise the not-used form; anything but OK on either aborts the whole
			// print.
			if (cdRomUtils.ProcessedEvvetiaWithoutWarningCount > 0)
			{
				PrepareEvvetiaCountsForm prepareEvvetiaCountsForm = new PrepareEvvetiaCountsForm();
				if (prepareEvvetiaCountsForm.ShowDialog(base.ParentForm) != DialogResult.OK)
				{
					return;
				}
			}
			else
			{
				PrepareNotUsedEvvetia prepareNotUsedEvvetia = new PrepareNotUsedEvvetia();
				if (prepareNotUsedEvvetia.ShowDialog(base.ParentForm) != DialogResult.OK)
				{
					return;
				}
			}
			if (Core.Loggers.Events.IsScanAllowed())
			{
				ExamInfo exam = Core.Loggers.Events.GetExamInfo();
				IExamService examService = ServiceLocator.Current.GetInstance<IExamService>();
				ExamView scanExam = await examService.GetExamAsync(exam.WaveCode, exam.SubjectCode, exam.ExamDateDate);
				Auditory auditory = (scanExam == null) ? null : await examService.GetAuditoryAsync(scanExam.Id, exam.AuditoriumInfo.AuditoriumCode);
				EndExamReason reason;
				// Example: no scan exam or no auditory gives Blank; an auditory whose
				// Statistic.All is 0 asks the operator, and cancelling that dialog aborts before
				// printing; any other count gives Normal.
				if (auditory == null)
				{
					reason = EndExamReason.Blank;
				}
				else if (auditory.Statistic.All == 0)
				{
					IEndExamDlg instance = ServiceLocator.Current.GetInstance<IEndExamDlg>();
					instance.SetOwner(base.ParentForm);
					if (!instance.OpenDialog())
					{
						return;
					}
					reason = instance.Reason;
				}
				else
				{
					reason = EndExamReason.Normal;
				}
				// The exam is ended only when the scan exam exists, so the Blank reason chosen for
				// a missing exam is not sent.
				if (scanExam != null)
				{
					await examService.EndExamAsync(scanExam, reason);
				}
			}
			string printer = Core.Loggers.Events.GetExamInfo().SelectedPrinter;
			// Blocks printing when no printer is set or the saved name is not among the local
			// printers; the comparison is exact string inequality.
			if (string.IsNullOrEmpty(printer) || AutofacBuilder.Get<IWmiService>().FindLocalPrinters().ToList().All((string x) => x != printer))
			{
				MessageBox.Show(this, "Внимание! Не задан принтер для печати протокола. Убедитесь, что принтер подключен к компьютеру.\nНажмите \"ОК\" для изменения принтера.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				AppManager.Invoke(delegate
				{
					// Settings can be reopened only when the parent form implements ILinkClick;
					// otherwise only the message appears.
					if (base.ParentForm is ILinkClick)
					{
						((ILinkClick)(object)base.ParentForm).ChangeSettingsClick();
					}
				});
			}
			else
			{
				// Packages for the exam are removed before printing starts. _waiting and its
				// BreakProcess subscription are set before the task runs, because the completion
				// callback closes _waiting and a cancel must reach WaitingOnBreakProcess.
				PackageManager.RemoveByExam(Core.Loggers.Events.GetExamInfo());
				DisableButtons(disable: true);
				_waiting = new WaitingForm(isTimeout: true);
				_waiting.BreakProcess += WaitingOnBreakProcess;
				TaskPool.RunTask(OnPrintProtokol);
				_waiting.Run(this, "Подождите, выполняется печать протокола ...");
			}
		}

		/// <summary>
		/// Saves the station journal. It is refused with a warning until the protocol has been
		/// printed.
		/// </summary>
		private async void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ExamInfo examInfo = Core.Loggers.Events.GetExamInfo();
			if (!examInfo.ProtocolPrinted)
			{
				MessageBox.Show(this, "Перед сохранением журнала работы станции необходимо сформировать протокол проведения экзамена по кнопке \"Печать протокола\".", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				base.Logger.Error("Формирование журнала возможно только после формирования протокола.", isFileLogging: false);
				return;
			}
			string computerUniqueValue;
			// The hash is returned and the matching unique value comes back through the out
			// parameter; both go into the protocol.
			string computerUniqueHash = WmiUtility.GetNewUniqueHash(out computerUniqueValue);
			EvvetiaProtokolData evvetiaProtokolData = Core.Loggers.Events.GetEvvetiaProtokolData(examInfo.Key);
			// Falls back to Normal when no protocol data is stored for the exam key or it has no
			// reason.
			EndExamReason endExamReason = evvetiaProtokolData?.Reason ?? EndExamReason.Normal;
			ProtocolScannerReport scanProtocol = null;
			// Without scanning allowed or a found exam, scanProtocol stays null, so the scan
			// sessions and auditoriums stay null and NoScanReason becomes None.
			if (Core.Loggers.Events.IsScanAllowed())
			{
				IReportService reportService = ServiceLocator.Current.GetInstance<IReportService>();
				IExamService examService = ServiceLocator.Current.GetInstance<IExamService>();
				ExamView exam = await examService.GetExamAsync(examInfo.WaveCode, examInfo.SubjectCode, examInfo.ExamDateDate);
				if (exam != null)
				{
					Station station = Core.Loggers.Events.GetStation();
					EndExamReason reason = exam.EndExamReason ?? EndExamReason.Normal;
					scanProtocol = await reportService.BuildScanEndExamReport(station, exam, reason);
				}
			}
			// ExamType becomes Inspection when _uiManager.IsEge is true and Exam otherwise.
			PrintProtocol protocol = new PrintProtocol
			{
				RegionCode = examInfo.AuditoriumInfo.RegionCode,
				AuditoryCode = examInfo.AuditoriumInfo.AuditoriumCode,
				StationCode = examInfo.AuditoriumInfo.StationCode,
				PositionNumber = examInfo.AuditoriumInfo.PositionNumber,
				IsReserve = examInfo.AuditoriumInfo.IsReserve,
				SubjectCode = examInfo.SubjectCode,
				SubjectName = examInfo.GetSubjectName(),
				WaveCode = examInfo.WaveCode,
				ExamDate = examInfo.ExamDateDate,
				SoftVersion = VersionHelper.ApplicationVersionFull(Assembly.GetEntryAssembly()),
				ComputerInfo = await AutofacBuilder.Get<IWmiService>().GetComputerInfo(),
				KeyUploadDate = Core.Loggers.Events.GetKeyUploadTime,
				ComputerUniqueValue = computerUniqueValue,
				ComputerUniqueHash = computerUniqueHash,
				Reason = endExamReason,
				PlaybackDevice = examInfo.ListeningDevice,
				FirstPlaybackTime = examInfo.FirstPlaybackTime,
				LastPlaybackTime = examInfo.LastPlaybackTime,
				StopPlaybackTime = examInfo.StopPlaybackTime,
				ReservePacks = (from x in examInfo.Packages
					select new ReservePack
					{
						// Each loaded package becomes one reserve-pack entry with its file name
						// and load date.
						Name = x.PackageFileName,
						LoadDate = x.Date
					}).ToList(),
				NoScanReason = scanProtocol?.NoScanReason ?? NoScanReason.None,
				ScanSessions = scanProtocol?.ScanSessions,
				Auditoriums = scanProtocol?.Auditoriums,
				ExamType = (_uiManager.IsEge ? ExamType.Inspection : ExamType.Exam)
			};
			// One entry per logged PrintEvvetia document. A WrongPrintedExam status replaces the
			// stored status message with a fixed rejected-after-printing text.
			StationPrintEndPrintedKims[] printed = (from x in Core.Loggers.Events.GetPrintDocumentInfo(ActionEnum.PrintEvvetia)
				select new StationPrintEndPrintedKims
				{
					PrinterName = x.PrinterName,
					Name = x.DocumentName,
					StartPrint = x.Date,
					EndPrint = x.PrintDate,
					IsAdditionalPrint = x.IsAdditionalPrint,
					StatusMessage = ((x.PrintDocumentStatus == PrintDocumentStatus.WrongPrintedExam) ? "Забракован после печати" : x.StatusMessage),
					PagesCount = x.PagesCount,
					ComputerUniqueValue = x.ComputerUniqueValue,
					ComputerUniqueHash = x.ComputerUniqueHash,
					ContainerName = x.ContainerName,
					ContainerSerialNumber = x.ContainerSerialNumber,
					CertificateSubject = x.CertificateSubject,
					PrintStatus = x.PrintDocumentStatus,
					PrintStatusDate = x.PrintStatusDate
				}).ToArray();
			protocol.Printed = printed;
			// Buttons stay disabled through drive selection and saving and are re-enabled below
			// whether the dialog is cancelled, no drive is chosen, the save succeeds or it throws.
			DisableButtons(disable: true);
			SelectDriveDialog selectDriveDialog = new SelectDriveDialog();
			if (selectDriveDialog.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(selectDriveDialog.SelectedDrive))
			{
				// Path is drive, then report folder, then report name, all taken from the
				// protocol. A save error is logged to file and shown to the user, not rethrown.
				string filePath = System.IO.Path.Combine(selectDriveDialog.SelectedDrive, protocol.GetReportFolder(), protocol.GetReportName());
				try
				{
					FileManager.SaveFile(filePath, _serializer.Serialize(protocol));
					MessageBox.Show(this, _uiManager.SaveJournalText, "Операция выполнена успешно", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				catch (Exception ex)
				{
					base.Logger.Error(ex, isFileLogging: true);
					MessageBox.Show(this, ex.Message);
				}
			}
			DisableButtons(disable: false);
		}

		/// <summary>
		/// Shows or hides the calibration-page link through DoInvoke.
		/// </summary>
		public void SetVisibleCalibrationPage(bool visible)
		{
			EnumExtensions.DoInvoke(this, delegate
			{
				llPrintTestPage.Visible = visible;
			});
		}

		/// <summary>
		/// Confirmation defaults to No. On Yes, one page built from the configured printer's range
		/// page is printed landscape; the out result is discarded.
		/// </summary>
		private void llPrintTestPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (MessageBox.Show("Вы действительно хотите напечатать калибровочный лист?", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				new PrintPdfController(OrientationType.Landscape).PrintDocument(new List<byte[]> { CheckRequirementsPresenter.GetPrintRangePage(AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter()) }, "Калибровочный лист", out var _);
			}
		}

		/// <summary>
		/// Disposes designer components before the base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a five-row layout: statistics, title, finish panel, print panel and protocol
		/// links. button1 shares btn_PrintProtokol's Click handler and button2 shares btn_Back's.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Evvetia.Print.Client.Core.Wizard.View.PrintProtokolView));
			this.panel11 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.pnl_PrintProtokol = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.btn_Back = new System.Windows.Forms.Button();
			this.btn_PrintProtokol = new System.Windows.Forms.Button();
			this.pnl_Finish = new System.Windows.Forms.TableLayoutPanel();
			this.lbl_Message = new System.Windows.Forms.Label();
			this.lbl_MessageState = new System.Windows.Forms.Label();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.pnl_Protokol = new System.Windows.Forms.Panel();
			this.llPrintTestPage = new System.Windows.Forms.LinkLabel();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.lbl_ProtokolInfo = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.statisticControl1 = new Evvetia.Print.Client.Core.Wizard.Controls.StatisticControl();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.panel11.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.pnl_PrintProtokol.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.pnl_Finish.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.pnl_Protokol.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel11
			// 
			this.panel11.BackColor = System.Drawing.Color.Transparent;
			this.panel11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel11.Controls.Add(this.tableLayoutPanel1);
			this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel11.Location = new System.Drawing.Point(0, 0);
			this.panel11.Name = "panel11";
			this.panel11.Padding = new System.Windows.Forms.Padding(12, 11, 12, 11);
			this.panel11.Size = new System.Drawing.Size(931, 673);
			this.panel11.TabIndex = 9;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.pnl_PrintProtokol, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.pnl_Finish, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.pnl_Protokol, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.statisticControl1, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 11);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(905, 649);
			this.tableLayoutPanel1.TabIndex = 28;
			// 
			// pnl_PrintProtokol
			// 
			this.pnl_PrintProtokol.AutoSize = true;
			this.pnl_PrintProtokol.ColumnCount = 3;
			this.pnl_PrintProtokol.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.pnl_PrintProtokol.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.pnl_PrintProtokol.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.pnl_PrintProtokol.Controls.Add(this.label1, 0, 0);
			this.pnl_PrintProtokol.Controls.Add(this.tableLayoutPanel3, 1, 1);
			this.pnl_PrintProtokol.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnl_PrintProtokol.Location = new System.Drawing.Point(3, 342);
			this.pnl_PrintProtokol.Name = "pnl_PrintProtokol";
			this.pnl_PrintProtokol.RowCount = 2;
			this.pnl_PrintProtokol.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.pnl_PrintProtokol.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.pnl_PrintProtokol.Size = new System.Drawing.Size(899, 174);
			this.pnl_PrintProtokol.TabIndex = 25;
			// 
			// label1
			// 
			this.pnl_PrintProtokol.SetColumnSpan(this.label1, 3);
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(893, 112);
			this.label1.TabIndex = 1;
			this.label1.Text = "Протокол проведения экзамена должен формироваться после завершения экзамена. \r\nЕсл" +
    "и Вы случайно попали в этот раздел, для возврата нажмите \"Назад\".";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.ColumnCount = 2;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.btn_Back, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.btn_PrintProtokol, 1, 0);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(196, 115);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.Size = new System.Drawing.Size(506, 56);
			this.tableLayoutPanel3.TabIndex = 25;
			// 
			// btn_Back
			// 
			this.btn_Back.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btn_Back.BackColor = System.Drawing.SystemColors.Control;
			this.btn_Back.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_Back.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btn_Back.Location = new System.Drawing.Point(3, 3);
			this.btn_Back.Name = "btn_Back";
			this.btn_Back.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.btn_Back.Size = new System.Drawing.Size(247, 50);
			this.btn_Back.TabIndex = 23;
			this.btn_Back.Text = "Назад";
			this.btn_Back.UseVisualStyleBackColor = false;
			this.btn_Back.Click += new System.EventHandler(this.btn_Back_Click);
			// 
			// btn_PrintProtokol
			// 
			this.btn_PrintProtokol.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btn_PrintProtokol.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.btn_PrintProtokol.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_PrintProtokol.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btn_PrintProtokol.Location = new System.Drawing.Point(256, 3);
			this.btn_PrintProtokol.Name = "btn_PrintProtokol";
			this.btn_PrintProtokol.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.btn_PrintProtokol.Size = new System.Drawing.Size(247, 50);
			this.btn_PrintProtokol.TabIndex = 24;
			this.btn_PrintProtokol.Text = "Печать протокола";
			this.btn_PrintProtokol.UseVisualStyleBackColor = false;
			this.btn_PrintProtokol.Click += new System.EventHandler(this.btn_PrintProtokol_Click);
			// 
			// pnl_Finish
			// 
			this.pnl_Finish.AutoSize = true;
			this.pnl_Finish.BackColor = System.Drawing.Color.Transparent;
			this.pnl_Finish.ColumnCount = 3;
			this.pnl_Finish.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.pnl_Finish.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.pnl_Finish.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.pnl_Finish.Controls.Add(this.lbl_Message, 0, 1);
			this.pnl_Finish.Controls.Add(this.lbl_MessageState, 0, 0);
			this.pnl_Finish.Controls.Add(this.tableLayoutPanel2, 1, 2);
			this.pnl_Finish.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnl_Finish.Location = new System.Drawing.Point(3, 151);
			this.pnl_Finish.Name = "pnl_Finish";
			this.pnl_Finish.RowCount = 3;
			this.pnl_Finish.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.pnl_Finish.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.pnl_Finish.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.pnl_Finish.Size = new System.Drawing.Size(899, 185);
			this.pnl_Finish.TabIndex = 25;
			// 
			// lbl_Message
			// 
			this.pnl_Finish.SetColumnSpan(this.lbl_Message, 3);
			this.lbl_Message.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbl_Message.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lbl_Message.ForeColor = System.Drawing.Color.Green;
			this.lbl_Message.Location = new System.Drawing.Point(3, 20);
			this.lbl_Message.Name = "lbl_Message";
			this.lbl_Message.Size = new System.Drawing.Size(893, 103);
			this.lbl_Message.TabIndex = 0;
			this.lbl_Message.Text = resources.GetString("lbl_Message.Text");
			this.lbl_Message.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_MessageState
			// 
			this.pnl_Finish.SetColumnSpan(this.lbl_MessageState, 3);
			this.lbl_MessageState.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbl_MessageState.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lbl_MessageState.ForeColor = System.Drawing.Color.Green;
			this.lbl_MessageState.Location = new System.Drawing.Point(3, 0);
			this.lbl_MessageState.Name = "lbl_MessageState";
			this.lbl_MessageState.Size = new System.Drawing.Size(893, 20);
			this.lbl_MessageState.TabIndex = 26;
			this.lbl_MessageState.Text = "Протокол проведения экзамена в аудитории напечатан. ";
			this.lbl_MessageState.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.button2, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.button1, 1, 0);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(196, 126);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(506, 56);
			this.tableLayoutPanel2.TabIndex = 28;
			// 
			// button2
			// 
			this.button2.BackColor = System.Drawing.SystemColors.Control;
			this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button2.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.button2.Location = new System.Drawing.Point(3, 3);
			this.button2.Name = "button2";
			this.button2.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.button2.Size = new System.Drawing.Size(247, 50);
			this.button2.TabIndex = 27;
			this.button2.Text = "Назад";
			this.button2.UseVisualStyleBackColor = false;
			this.button2.Click += new System.EventHandler(this.btn_Back_Click);
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.SystemColors.Control;
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.button1.Location = new System.Drawing.Point(256, 3);
			this.button1.MaximumSize = new System.Drawing.Size(247, 50);
			this.button1.MinimumSize = new System.Drawing.Size(247, 50);
			this.button1.Name = "button1";
			this.button1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.button1.Size = new System.Drawing.Size(247, 50);
			this.button1.TabIndex = 25;
			this.button1.Text = "Печать протокола";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.btn_PrintProtokol_Click);
			// 
			// pnl_Protokol
			// 
			this.pnl_Protokol.Controls.Add(this.llPrintTestPage);
			this.pnl_Protokol.Controls.Add(this.linkLabel1);
			this.pnl_Protokol.Controls.Add(this.lbl_ProtokolInfo);
			this.pnl_Protokol.Location = new System.Drawing.Point(3, 522);
			this.pnl_Protokol.Name = "pnl_Protokol";
			this.pnl_Protokol.Padding = new System.Windows.Forms.Padding(10, 10, 0, 0);
			this.pnl_Protokol.Size = new System.Drawing.Size(899, 73);
			this.pnl_Protokol.TabIndex = 25;
			// 
			// llPrintTestPage
			// 
			this.llPrintTestPage.AutoSize = true;
			this.llPrintTestPage.Dock = System.Windows.Forms.DockStyle.Top;
			this.llPrintTestPage.Location = new System.Drawing.Point(10, 42);
			this.llPrintTestPage.Name = "llPrintTestPage";
			this.llPrintTestPage.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
			this.llPrintTestPage.Size = new System.Drawing.Size(180, 18);
			this.llPrintTestPage.TabIndex = 36;
			this.llPrintTestPage.TabStop = true;
			this.llPrintTestPage.Text = "Печать калибровочного листа";
			this.llPrintTestPage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llPrintTestPage_LinkClicked);
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.linkLabel1.Location = new System.Drawing.Point(10, 24);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
			this.linkLabel1.Size = new System.Drawing.Size(208, 18);
			this.linkLabel1.TabIndex = 35;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Сохранить журнал работы станции";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// lbl_ProtokolInfo
			// 
			this.lbl_ProtokolInfo.AutoSize = true;
			this.lbl_ProtokolInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lbl_ProtokolInfo.Location = new System.Drawing.Point(10, 10);
			this.lbl_ProtokolInfo.Name = "lbl_ProtokolInfo";
			this.lbl_ProtokolInfo.Size = new System.Drawing.Size(203, 14);
			this.lbl_ProtokolInfo.TabIndex = 34;
			this.lbl_ProtokolInfo.Text = "Протокол был успешно напечатан";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label4.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label4.Location = new System.Drawing.Point(10, 109);
			this.label4.Margin = new System.Windows.Forms.Padding(10);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(885, 29);
			this.label4.TabIndex = 12;
			this.label4.Text = "Формирование протокола проведения экзамена в аудитории";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// statisticControl1
			// 
			this.statisticControl1.BackColor = System.Drawing.Color.Transparent;
			this.statisticControl1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.statisticControl1.Location = new System.Drawing.Point(3, 3);
			this.statisticControl1.Name = "statisticControl1";
			this.statisticControl1.ShowScanStatistics = false;
			this.statisticControl1.Size = new System.Drawing.Size(715, 93);
			this.statisticControl1.TabIndex = 13;
			// 
			// PrintProtokolView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.panel11);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "PrintProtokolView";
			this.Size = new System.Drawing.Size(931, 673);
			this.panel11.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.pnl_PrintProtokol.ResumeLayout(false);
			this.pnl_PrintProtokol.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.pnl_Finish.ResumeLayout(false);
			this.pnl_Finish.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.pnl_Protokol.ResumeLayout(false);
			this.pnl_Protokol.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
