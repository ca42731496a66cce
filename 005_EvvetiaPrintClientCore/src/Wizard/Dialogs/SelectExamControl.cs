/*
 * Shows the station's region, MSU, station and computer codes, and lists the exams that already
 * have a wizard step, so the user can resume one, delete one or start a new one. OnLoad first
 * makes sure station info exists. If none is stored, it opens the station dialog through
 * ChangeStationInfo and exits the application if the info is still missing. It then builds the
 * exam rows in LoadExams. Resuming or creating an exam logs the auditorium info and closes the
 * parent form with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure;
using Evvetia.Crypto.UI;
using Evvetia.Extension;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Controls;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;
using static UICommon.DialogService;
using Util = Evvetia.Print.Datasource.Data.DatasourceDataExtension;
using Evvetia.Crypto.Interfaces;
using Evvetia.Serializer.Serializer;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs
{
	public class SelectExamControl : UserControl
	{
		private readonly ExamInfoRepository _examInfoRepository;
		private readonly StationInfoRepository _stationInfoRepository;
		private readonly IFullPackageManager _fullPackageManager;

		private System.ComponentModel.IContainer components;
		private Panel panel2;
		private Button btn_CreateExam;
		private Panel panel3;
		private Panel panelExamState;
		private Label label3;
		private Panel panelHeaderExam;
		private Label label2;
		private Panel panel6;
		private Panel container;
		private OpenFileDialog openFileDialog1;
		private LinkLabel VersionPrint;
		private LinkLabel linkLog;
		private Label label1;
		private Label _lblStation;
		private Label _lblMsu;
		private Label _lblRegion;
		private Label label6;
		private Label label5;
		private Label label4;
		private LinkLabel _llChangeMasterAuditorium;
		private Panel pnlAuditorium;
		private Label label7;
		private Label _lblPositionNumber;
		private Label label8;
		private Panel panel1;

		public SelectExamControl(ExamInfoRepository examInfoRepository, StationInfoRepository stationInfoRepository, IFullPackageManager fullPackageManager)
		{
			_examInfoRepository = examInfoRepository;
			_stationInfoRepository = stationInfoRepository;
			_fullPackageManager = fullPackageManager;
			InitializeComponent();
		}
		
		/// <summary>
		/// Re-reads station info from the repository and fills the labels with zero-padded codes
		/// (MsuCode 7 gives "007", StationCode 42 gives "0042"), or blanks them when nothing is
		/// stored. It returns the info so callers can tell whether station data now exists.
		/// </summary>
		private StationInfo UpdateStationInfo()
		{
			var info = _stationInfoRepository.Get();
			
			if (info != null)
			{
				_lblRegion.Text = $"{info.RegionCode} - {info.RegionCode.GetRegionName()}";
				_lblMsu.Text = info.MsuCode.ToString("000");
				_lblStation.Text = info.StationCode.ToString("0000");
                _lblPositionNumber.Text = info.PositionNumber.ToString("000");
			}
			else
			{
				_lblRegion.Text = string.Empty;
				_lblMsu.Text = string.Empty;
				_lblStation.Text = string.Empty;
                _lblPositionNumber.Text = string.Empty;
			}

			SetHeader();
			
			return info;
		}
		
		private void SetHeader()
		{
			// ParentForm is used without a null check, so the control must already be hosted in a
			// form when this runs.
			ParentForm.Text = AutofacBuilder.Get<IAppTitle>().GetTitle();
		}

        protected override void OnLoad(EventArgs e)
		{
			// The station dialog is forced only when nothing is stored; ChangeStationInfo already
			// calls UpdateStationInfo, so the else branch covers the already-configured case.
			if (_stationInfoRepository.Get() == null)
			{
				var info = ChangeStationInfo();
				// Если не ввели данные - закрываем программу
				if (info == null)
				{
					Application.Exit();
					return;
				}
			}
			else
			{
				UpdateStationInfo();
			}

			LoadExams();
		}

		private void LoadExams()
        {
	        // ToArray takes a snapshot so disposing rows while iterating does not change the
	        // collection being walked; Clear alone would only detach them.
	        foreach (var oldItem in container.Controls.Cast<Control>().ToArray())
		        oldItem.Dispose();
	        container.Controls.Clear();
	
	        var controlItems = new List<ExamItem>();

	        foreach (var examInfo in _examInfoRepository.GetAll())
	        {
		        // Null entries and exams without a wizard step are not shown.
		        if (string.IsNullOrEmpty(examInfo?.CurrentWizardStep))
			        continue;
	
		        var controlItem = new ExamItem(examInfo) { Dock = DockStyle.Top };

		        // Every row resets the header width, so the value from the last row is the one
		        // kept.
		        panelHeaderExam.Width = controlItem.WidthExam();

                // Deleting removes the stored data first and then the row; it uses the captured
                // controlItem.Exam rather than the event argument.
                controlItem.OnAction += (examInfo2) =>
                {
	                DeleteExam(controlItem.Exam);
	                DeleteFromControl(controlItem);
                };

		        controlItem.SelectExam += (examInfo2) =>
		        {
			        AutofacBuilder.Get<ILogger>().Info(examInfo2.ToString());

			        Core.Loggers.Events.SaveAuditoriumInfo(examInfo2, true);
			        // The printer is set once the resumed exam is the current one (a deleted exam
			        // may still be current), before the form closes, so it prints to the printer it
			        // used before.
			        AutofacBuilder.Get<IPrinterConfiguration>().SetPrinter(examInfo2.SelectedPrinter);

			        // The handler may fire after the form is gone, so closing is skipped in that
			        // case.
			        if (ParentForm == null || ParentForm.IsDisposed) 
				        return;
			        
			        ParentForm.DialogResult = DialogResult.OK;
			        ParentForm.Close();
		        };
		        
		        controlItems.Add(controlItem);
	        }
	        
	        // Rows are ordered by exam date, earliest first; on the same date the higher subject
	        // code comes first (subjects 5 and 2 give 5, then 2).
	        var sources = controlItems.OrderBy(c => c.Info.ExamDateDate).ThenByDescending(c => c.Info.SubjectCode).ToArray();
	        container.Controls.AddRange(sources);
        }

        private void DeleteExam(ExamInfo examInfo)
        {
	        // Removes the registry record of each printing of each printed document, keyed by
	        // document name, wave code and exam date. Null collections are skipped.
	        examInfo.PrintedDocuments?.Do(x => x.Printings?.Do(z => RegistryService.RemoveEvvetia(z.DocumentName, examInfo.WaveCode, examInfo.ExamDateDate, AutofacBuilder.Get<IUIManager>().RegeditKey)));

	        PackageManager.RemoveByExam(examInfo, null);
	        _fullPackageManager.RemovePackage(examInfo, true);
	        
	        // Package files are removed before the repository records keyed by this id are
	        // deleted.
	        var id = examInfo.ExamGlobalId;
	        AutofacBuilder.Get<ExamInfoRepository>().Delete(id);
	        AutofacBuilder.Get<AdditionalPrintInfoRepository>().DeleteWithParticipantsCount(id);
        }

        private void DeleteFromControl(Control ctr)
        {
	        var col = container.Controls;
	        
	        // The loop stops right after Remove, so it never continues over the changed
	        // collection.
	        foreach (Control c in col)
		        if (c == ctr)
		        {
			        col.Remove(c);
			        break;
		        }
        }
		
		private void btn_CreateExam_Click(object sender, EventArgs e)
		{
            if (ParentForm != null)
			{
				// A new exam is logged with a placeholder ExamInfo and a false flag, whereas a
				// resumed exam passes the real exam and true.
				Core.Loggers.Events.SaveAuditoriumInfo(new ExamInfo(-1, 0, -1), false);

				ParentForm.DialogResult = DialogResult.OK;
				ParentForm.Close();
			}
		}

		private void OnComplete(string file)
		{
			// The explorer "/select," argument opens the containing folder with the file
			// highlighted.
			var argument = "/select, " + file;

			System.Diagnostics.Process.Start("explorer.exe", argument);
		}

		private void VersionPrint_DoubleClick(object sender, EventArgs e)
		{
			using (var versionForm = new VersionForm())
				versionForm.ShowDialog();
		}

        /// <summary>
        /// This overload is the one wired to VersionPrint.LinkClicked; the EventArgs overload is
        /// not subscribed in InitializeComponent.
        /// </summary>
        private void VersionPrint_DoubleClick(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var versionForm = new VersionForm())
                versionForm.ShowDialog();
        }

        private void linkLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LogUploader.Upload();
        }

        private void _llChangeMasterAuditorium_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The list is rebuilt whether or not the dialog changed anything. Unlike OnLoad, a
            // null result here does not exit.
            ChangeStationInfo();
			LoadExams();
		}

		private StationInfo ChangeStationInfo()
		{
			var formArg = new BuildFormArg { Title = "Информация о ППЭ", AutoSize = true };

			// The dialog shares this control's station repository, so whatever it saves is what
			// UpdateStationInfo reads afterwards.
			var stationInfoCtrl = new StationInfoCtrl(
				AutofacBuilder.Get<RegionRepository>(),
				_stationInfoRepository,
				AutofacBuilder.Get<TokenOgeInfoRepository>(),
				AutofacBuilder.Get<ExamInfoRepository>(),
				AutofacBuilder.Get<ICryptoService>(),
				AutofacBuilder.Get<LogInFormService>(),
				AutofacBuilder.Get<ILogger>(),
				AutofacBuilder.Get<IBSerializer>(),
				AutofacBuilder.Get<IStationInfoUiManager>()) { Dock = DockStyle.Fill };
            
			using (var form = BuilderForm.BuildForm(stationInfoCtrl, formArg))
			{
				form.AutoSize = true;
				form.ShowInTaskbar = true;
				form.Icon = ParentForm?.Icon;
				form.ShowIcon = true;
				form.Owner = ParentForm;
				// Blocks until the dialog closes; only then is the repository re-read.
				form.ShowDialog(ParentForm);
			}

			return UpdateStationInfo();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out a header panel at the top with the codes and the New exam button, a row of
		/// column headings, and a filling area holding the scrollable exam list with footer links
		/// below it.
		/// </summary>
		private void InitializeComponent()
		{
			panel2 = new Panel();
			_lblPositionNumber = new Label();
			label8 = new Label();
			_llChangeMasterAuditorium = new LinkLabel();
			_lblStation = new Label();
			_lblMsu = new Label();
			_lblRegion = new Label();
			label6 = new Label();
			label5 = new Label();
			label4 = new Label();
			label1 = new Label();
			btn_CreateExam = new Button();
			panel3 = new Panel();
			panelExamState = new Panel();
			label3 = new Label();
			pnlAuditorium = new Panel();
			label7 = new Label();
			panelHeaderExam = new Panel();
			label2 = new Label();
			panel6 = new Panel();
			container = new Panel();
			panel1 = new Panel();
			linkLog = new LinkLabel();
			VersionPrint = new LinkLabel();
			openFileDialog1 = new OpenFileDialog();
			panel2.SuspendLayout();
			panel3.SuspendLayout();
			panelExamState.SuspendLayout();
			pnlAuditorium.SuspendLayout();
			panelHeaderExam.SuspendLayout();
			panel6.SuspendLayout();
			panel1.SuspendLayout();
			SuspendLayout();
			// 
			// panel2
			// 
			panel2.BackColor = Color.Transparent;
			panel2.Controls.Add(_lblPositionNumber);
			panel2.Controls.Add(label8);
			panel2.Controls.Add(_llChangeMasterAuditorium);
			panel2.Controls.Add(_lblStation);
			panel2.Controls.Add(_lblMsu);
			panel2.Controls.Add(_lblRegion);
			panel2.Controls.Add(label6);
			panel2.Controls.Add(label5);
			panel2.Controls.Add(label4);
			panel2.Controls.Add(label1);
			panel2.Controls.Add(btn_CreateExam);
			panel2.Dock = DockStyle.Top;
			panel2.Location = new Point(10, 10);
			panel2.Name = "panel2";
			panel2.Size = new Size(866, 132);
			panel2.TabIndex = 1;
			// 
			// _lblPositionNumber
			// 
			_lblPositionNumber.Location = new Point(714, 18);
			_lblPositionNumber.Name = "_lblPositionNumber";
			_lblPositionNumber.Size = new Size(40, 14);
			_lblPositionNumber.TabIndex = 52;
			_lblPositionNumber.Text = "                      ";
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Font = new Font("Tahoma", 8.3f, FontStyle.Bold, GraphicsUnit.Point, 204);
			label8.Location = new Point(604, 18);
			label8.Name = "label8";
			label8.Size = new Size(124, 17);
			label8.TabIndex = 51;
			label8.Text = "№ компьютера:";
			// 
			// _llChangeMasterAuditorium
			// 
			_llChangeMasterAuditorium.AutoSize = true;
			_llChangeMasterAuditorium.Location = new Point(779, 16);
			_llChangeMasterAuditorium.Name = "_llChangeMasterAuditorium";
			_llChangeMasterAuditorium.Size = new Size(75, 18);
			_llChangeMasterAuditorium.TabIndex = 29;
			_llChangeMasterAuditorium.TabStop = true;
			_llChangeMasterAuditorium.Text = "Изменить";
			_llChangeMasterAuditorium.LinkClicked += _llChangeMasterAuditorium_LinkClicked;
			// 
			// _lblStation
			// 
			_lblStation.AutoSize = true;
			_lblStation.Location = new Point(536, 18);
			_lblStation.Name = "_lblStation";
			_lblStation.Size = new Size(43, 18);
			_lblStation.TabIndex = 28;
			_lblStation.Text = "       ";
			// 
			// _lblMsu
			// 
			_lblMsu.Location = new Point(407, 18);
			_lblMsu.Name = "_lblMsu";
			_lblMsu.Size = new Size(40, 14);
			_lblMsu.TabIndex = 27;
			_lblMsu.Text = "               ";
			// 
			// _lblRegion
			// 
			_lblRegion.Location = new Point(66, 18);
			_lblRegion.Name = "_lblRegion";
			_lblRegion.Size = new Size(262, 14);
			_lblRegion.TabIndex = 26;
			_lblRegion.Text = "                  ";
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Font = new Font("Tahoma", 8.3f, FontStyle.Bold, GraphicsUnit.Point, 204);
			label6.Location = new Point(334, 18);
			label6.Name = "label6";
			label6.Size = new Size(79, 17);
			label6.TabIndex = 25;
			label6.Text = "Код МСУ:";
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Font = new Font("Tahoma", 8.3f, FontStyle.Bold, GraphicsUnit.Point, 204);
			label5.Location = new Point(463, 18);
			label5.Name = "label5";
			label5.Size = new Size(79, 17);
			label5.TabIndex = 24;
			label5.Text = "Код ППЭ:";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Font = new Font("Tahoma", 8.3f, FontStyle.Bold, GraphicsUnit.Point, 204);
			label4.Location = new Point(5, 18);
			label4.Name = "label4";
			label4.Size = new Size(64, 17);
			label4.TabIndex = 23;
			label4.Text = "Регион:";
			// 
			// label1
			// 
			label1.BackColor = Color.Transparent;
			label1.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
			label1.Location = new Point(5, 86);
			label1.Name = "label1";
			label1.Size = new Size(391, 23);
			label1.TabIndex = 1;
			label1.Text = "Выберите экзамен для запуска или создайте новый";
			label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// btn_CreateExam
			// 
			btn_CreateExam.Anchor = AnchorStyles.None;
			btn_CreateExam.BackColor = Color.FromArgb(192, 255, 192);
			btn_CreateExam.Font = new Font("Tahoma", 18f, FontStyle.Regular, GraphicsUnit.Point, 204);
			btn_CreateExam.Location = new Point(624, 68);
			btn_CreateExam.Name = "btn_CreateExam";
			btn_CreateExam.Size = new Size(200, 50);
			btn_CreateExam.TabIndex = 0;
			btn_CreateExam.Text = "Новый экзамен";
			btn_CreateExam.UseVisualStyleBackColor = false;
			btn_CreateExam.Click += btn_CreateExam_Click;
			// 
			// panel3
			// 
			panel3.Controls.Add(panelExamState);
			panel3.Controls.Add(pnlAuditorium);
			panel3.Controls.Add(panelHeaderExam);
			panel3.Dock = DockStyle.Top;
			panel3.Location = new Point(10, 142);
			panel3.Name = "panel3";
			panel3.Size = new Size(866, 25);
			panel3.TabIndex = 2;
			// 
			// panelExamState
			// 
			panelExamState.BackColor = Color.Transparent;
			panelExamState.Controls.Add(label3);
			panelExamState.Dock = DockStyle.Fill;
			panelExamState.Location = new Point(447, 0);
			panelExamState.Name = "panelExamState";
			panelExamState.Padding = new Padding(3, 5, 0, 10);
			panelExamState.Size = new Size(419, 25);
			panelExamState.TabIndex = 6;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Dock = DockStyle.Bottom;
			label3.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, 204);
			label3.Location = new Point(3, -3);
			label3.Name = "label3";
			label3.Size = new Size(132, 18);
			label3.TabIndex = 1;
			label3.Text = "Текущий статус";
			label3.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// pnlAuditorium
			// 
			pnlAuditorium.BackColor = Color.Transparent;
			pnlAuditorium.Controls.Add(label7);
			pnlAuditorium.Dock = DockStyle.Left;
			pnlAuditorium.Location = new Point(240, 0);
			pnlAuditorium.Name = "pnlAuditorium";
			pnlAuditorium.Padding = new Padding(1, 5, 0, 10);
			pnlAuditorium.Size = new Size(207, 25);
			pnlAuditorium.TabIndex = 7;
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Dock = DockStyle.Bottom;
			label7.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, 204);
			label7.Location = new Point(1, -21);
			label7.Name = "label7";
			label7.Size = new Size(252, 18);
			label7.TabIndex = 1;
			label7.Text = "№ аудитории | № компьютера";
			label7.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// panelHeaderExam
			// 
			panelHeaderExam.BackColor = Color.Transparent;
			panelHeaderExam.Controls.Add(label2);
			panelHeaderExam.Dock = DockStyle.Left;
			panelHeaderExam.Location = new Point(0, 0);
			panelHeaderExam.Name = "panelHeaderExam";
			panelHeaderExam.Padding = new Padding(5, 5, 0, 10);
			panelHeaderExam.Size = new Size(240, 25);
			panelHeaderExam.TabIndex = 5;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Dock = DockStyle.Bottom;
			label2.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, 204);
			label2.Location = new Point(5, -21);
			label2.Name = "label2";
			label2.Size = new Size(280, 18);
			label2.TabIndex = 1;
			label2.Text = "Начатые и завершенные экзамены";
			label2.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// panel6
			// 
			panel6.Controls.Add(container);
			panel6.Controls.Add(panel1);
			panel6.Dock = DockStyle.Fill;
			panel6.Location = new Point(10, 167);
			panel6.Name = "panel6";
			panel6.Size = new Size(866, 373);
			panel6.TabIndex = 3;
			// 
			// container
			// 
			container.AutoScroll = true;
			container.BackColor = Color.White;
			container.BorderStyle = BorderStyle.FixedSingle;
			container.Dock = DockStyle.Fill;
			container.Location = new Point(0, 0);
			container.Margin = new Padding(3, 0, 3, 0);
			container.Name = "container";
			container.Size = new Size(866, 351);
			container.TabIndex = 8;
			// 
			// panel1
			// 
			panel1.Controls.Add(linkLog);
			panel1.Controls.Add(VersionPrint);
			panel1.Dock = DockStyle.Bottom;
			panel1.Location = new Point(0, 351);
			panel1.Name = "panel1";
			panel1.Size = new Size(866, 22);
			panel1.TabIndex = 0;
			// 
			// linkLog
			// 
			linkLog.AutoSize = true;
			linkLog.Dock = DockStyle.Right;
			linkLog.LinkColor = Color.Blue;
			linkLog.Location = new Point(561, 0);
			linkLog.Name = "linkLog";
			linkLog.Padding = new Padding(0, 7, 7, 0);
			linkLog.Size = new Size(207, 25);
			linkLog.TabIndex = 12;
			linkLog.TabStop = true;
			linkLog.Text = "Сведения о работе станции";
			linkLog.LinkClicked += linkLog_LinkClicked;
			// 
			// VersionPrint
			// 
			VersionPrint.AutoSize = true;
			VersionPrint.Dock = DockStyle.Right;
			VersionPrint.Location = new Point(768, 0);
			VersionPrint.Name = "VersionPrint";
			VersionPrint.Padding = new Padding(0, 7, 0, 0);
			VersionPrint.Size = new Size(98, 25);
			VersionPrint.TabIndex = 11;
			VersionPrint.TabStop = true;
			VersionPrint.Text = "О программе";
			VersionPrint.LinkClicked += new LinkLabelLinkClickedEventHandler(VersionPrint_DoubleClick);
			// 
			// openFileDialog1
			// 
			openFileDialog1.FileName = "openFileDialog1";
			// 
			// SelectExamControl
			// 
			AutoScaleDimensions = new SizeF(8f, 18f);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			BackColor = Color.WhiteSmoke;
			Controls.Add(panel6);
			Controls.Add(panel3);
			Controls.Add(panel2);
			Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
			Name = "SelectExamControl";
			Padding = new Padding(10, 10, 4, 10);
			Size = new Size(880, 550);
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			panel3.ResumeLayout(false);
			panelExamState.ResumeLayout(false);
			panelExamState.PerformLayout();
			pnlAuditorium.ResumeLayout(false);
			pnlAuditorium.PerformLayout();
			panelHeaderExam.ResumeLayout(false);
			panelHeaderExam.PerformLayout();
			panel6.ResumeLayout(false);
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
