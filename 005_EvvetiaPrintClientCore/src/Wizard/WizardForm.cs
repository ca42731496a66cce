/*
 * Hosts the wizard: on load it sets itself as the application owner, applies the title and header
 * colours, and, unless Start already supplied a navigator, asks for an exam and starts the built
 * step sequence. Start subscribes ShowStep and resumes the step saved for the exam. Each displayed
 * step replaces the content panel, updates the labels and saves its type name, which is what the
 * next Start looks the step up by. Back and Next only forward to the current step, and the steps
 * drive the buttons back through the Disable and SetStepCompleted methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Extensions;
using Evvetia.Common.Helper;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.Dialogs.MVP;
using Evvetia.Print.Datasource.Repository;

namespace Evvetia.Print.Client.Core.Wizard
{
	/// <summary>
	/// The station's main window: it shows the current step of the wizard with its name and
	/// description, Back/Next, the active printer and the settings link. The steps reach it as
	/// their ParentForm.
	/// </summary>
	public class WizardForm : Form, IWizardHost, IAccessSettings, ILinkClick, IFreeSpaceRefresh
	{
		private readonly Panel _header = new Panel { Dock = DockStyle.Top, Height = 60 };
		private readonly Label _lblStep = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(FontFamily.GenericSansSerif, 14F, FontStyle.Bold) };
		private readonly Label _lblDescription = new Label { Dock = DockStyle.Fill };
		private readonly Panel _content = new Panel { Dock = DockStyle.Fill };
		private readonly Button _btnBack = new Button { Text = "< Назад", AutoSize = true };
		private readonly Button _btnNext = new Button { Text = "Далее >", AutoSize = true };
		private readonly Label _lblPrinter = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
		private readonly LinkLabel _lnkSettings = new LinkLabel { Text = "Настройки", AutoSize = true };
		private readonly Label _lblFreeSpace = new Label { AutoSize = true };
		private WizardNavigator _navigator;
		private bool _closeConfirmed;

		public WizardForm()
		{
			var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
			// Right-to-left flow puts Next at the right edge, followed by Back, the settings link,
			// the printer label and the free-space label.
			bottom.Controls.AddRange(new Control[] { _btnNext, _btnBack, _lnkSettings, _lblPrinter, _lblFreeSpace });
			_header.Controls.Add(_lblDescription);
			_header.Controls.Add(_lblStep);
			// The header and bottom bar are added after the content so they are docked first, and
			// the Fill panel gets the remaining area.
			Controls.Add(_content);
			Controls.Add(_header);
			Controls.Add(bottom);
			Size = new Size(1200, 800);
			StartPosition = FormStartPosition.CenterScreen;
			// The null checks make Back and Next do nothing until Start has set a navigator with a
			// current step.
			_btnBack.Click += (s, e) => _navigator?.Current?.TryToBack();
			_btnNext.Click += (s, e) => _navigator?.Current?.TryToNext();
			_lnkSettings.LinkClicked += (s, e) => ChangeSettingsClick();
		}

		public WizardNavigator Navigator => _navigator;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			AutofacBuilder.Get<IConfigurator>().Application.Owner = this;
			Text = AutofacBuilder.Get<IAppTitle>().GetTitle();
			try
			{
				var header = AutofacBuilder.Get<IHeaderUiManager>();
				_header.BackColor = header.HeaderBackground;
				_header.ForeColor = header.ForeColor;
			}
			catch (Exception)
			{
				// No header colours registered: the default ones stay.
			}

			// A navigator set through Start before the form loads skips the exam selection.
			if (_navigator == null)
			{
				// The start screen: a stored exam to go on with, or a new one; closing it ends the program.
				var start = new SelectExamControl(AutofacBuilder.Get<ExamInfoRepository>(), AutofacBuilder.Get<StationInfoRepository>(),
					AutofacBuilder.Get<IFullPackageManager>());
				// Any result other than OK, including dismissing the dialog, closes the main
				// window, and the return keeps Start from running.
				if (FormViewer.ShowModal(this, start, Text, null) != DialogResult.OK)
				{
					Close();
					return;
				}

				Start(AutofacBuilder.Get<IWizardStepsBuilder>().Navigator);
			}
		}

		/// <summary>Shows the step saved for the exam, or the first one.</summary>
		public void Start(WizardNavigator navigator)
		{
			_navigator = navigator;
			_navigator.StepDisplayed += ShowStep;
			var saved = Core.Loggers.Events.GetExamInfo()?.CurrentWizardStep;
			// The saved value is the type name written by ShowStep. If it is missing or no step
			// matches it, the first step is used, and with no steps at all Show receives null.
			var step = (saved == null ? null : _navigator.Find(saved)) ?? (_navigator.Steps.Count > 0 ? _navigator.Steps[0] : null);
			_navigator.Show(step);
		}

		private void ShowStep(IWizardStep step)
		{
			this.DoInvoke(() =>
			{
				_content.Controls.Clear();
				var view = step.CurrentView;
				view.Dock = DockStyle.Fill;
				_content.Controls.Add(view);
				_lblStep.Text = step.StepName;
				_lblDescription.Text = step.Description;
				// Back and Next always share the step's visibility flag.
				_btnBack.Visible = _btnNext.Visible = step.WizardButtonsIsVisible;
				// A step that keeps no state of its own goes on by its TryToNext; the others set theirs as they fill.
				_btnNext.Enabled = true;
				_lblPrinter.Visible = step.ShowActivePrinter;
				// The printer name is read again on every display, so a printer chosen in the
				// settings shows up on the next step shown.
				_lblPrinter.Text = "Принтер: " + AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter();
				// Saving here lets a restarted program resume this step through Start.
				Core.Loggers.Events.SaveCurrentWizardStep(step.GetType().FullName);
			});
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Only a closing started by the user asks the current step. Once it agrees, the flag
			// is set, so any later closing goes ahead without asking again.
			if (!_closeConfirmed && _navigator?.Current != null && e.CloseReason == CloseReason.UserClosing)
			{
				_closeConfirmed = _navigator.Current.TryToClose(AutofacBuilder.Get<IAppTitle>().GetStationName());
				e.Cancel = !_closeConfirmed;
			}

			base.OnFormClosing(e);
		}

		public void DisableSettings(bool disable) => this.DoInvoke(() => _lnkSettings.Enabled = !disable);

		public void DisablePrintComplete(bool disable)
		{
		}

		/// <summary>
		/// This sets both buttons together, whereas SetStepCompleted changes only Next.
		/// </summary>
		public void DisableNavigation(bool disable) => this.DoInvoke(() => _btnBack.Enabled = _btnNext.Enabled = !disable);

		public void SetStepCompleted(bool completed) => this.DoInvoke(() => _btnNext.Enabled = completed);

		/// <summary>
		/// On enables the settings link and Of disables it.
		/// </summary>
		public void On() => DisableSettings(false);

		public void Of() => DisableSettings(true);

		/// <summary>Opens the station settings: codes, internet package, key and printer.</summary>
		public void ChangeSettingsClick()
		{
			var presenter = AutofacBuilder.Get<PrepareForCheckEMPresenter>();
			FormViewer.ShowModal(this, presenter.ViewControl, "Настройки", null, size: new Size(800, 300));
			// Once the modal dialog returns, the current step is displayed again.
			_navigator?.Current?.DisplayStep();
		}

		public void RefreshFreeSpace()
		{
			// The free space shown is that of the drive holding the application's folder.
			var drive = new System.IO.DriveInfo(System.IO.Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory));
			// The formatted number and its unit come back together, the unit through the out
			// parameter.
			var size = FileSizeConverter.GetFreeSpaceFormat(drive.AvailableFreeSpace, out var dim);
			this.DoInvoke(() => _lblFreeSpace.Text = $"Свободно: {size} {dim}");
		}
	}
}
