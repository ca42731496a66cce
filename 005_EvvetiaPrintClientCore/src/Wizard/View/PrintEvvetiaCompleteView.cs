/*
 * Shows the print statistics at the top, the list of printed documents in the middle and a bottom
 * row of four command buttons. Each button only raises its parameterless event, so whoever
 * subscribes to these events decides what completing, reprinting, listening or scanning does. The
 * statistic refresh and both visibility setters go through DoInvoke, while BindPrintedItems hands
 * the list straight to the queue control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Evvetia.Common.Extensions;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Wizard.Controls;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Client.Core.Wizard.View
{
	/// <summary>
	/// End of printing: the statistics, the printed variants and the commands for additional
	/// printing, listening, scanning and completing the exam.
	/// </summary>
	public class PrintEvvetiaCompleteView : WizardViewBase, IPrintEvvetiaCompleteView
	{
		private readonly StatisticControl _statistic = new StatisticControl { Dock = DockStyle.Top };
		private readonly PrintEvvetiaQueue _queue = new PrintEvvetiaQueue { Dock = DockStyle.Fill };
		private readonly Button _btnListening = new Button { Text = "Аудирование", AutoSize = true };
		private readonly Button _btnScan = new Button { Text = "Сканирование", AutoSize = true };

		public event Action OnAdditionalPrint;
		public event Action OnCompleteExam;
		public event Action OnListening;
		public event Action OnScan;

		public PrintEvvetiaCompleteView()
		{
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
			var btnComplete = new Button { Text = "Завершить экзамен", AutoSize = true };
			var btnAdditional = new Button { Text = "Дополнительная печать", AutoSize = true };
			btnComplete.Click += (s, e) => OnCompleteExam?.Invoke();
			btnAdditional.Click += (s, e) => OnAdditionalPrint?.Invoke();
			_btnListening.Click += (s, e) => OnListening?.Invoke();
			_btnScan.Click += (s, e) => OnScan?.Invoke();
			// With right-to-left flow, the first control added sits at the right edge, so
			// "Завершить экзамен" is rightmost and "Сканирование" is leftmost.
			buttons.Controls.AddRange(new Control[] { btnComplete, btnAdditional, _btnListening, _btnScan });
			// WinForms docks the last-added control first, so the buttons take the bottom, then
			// the statistic takes the top, and the queue, added first, fills what is left.
			Controls.Add(_queue);
			Controls.Add(_statistic);
			Controls.Add(buttons);
			Size = new Size(900, 500);
		}

		public void RefreshStatistic()
		{
			this.DoInvoke(() => _statistic.Refresh());
		}

		public void BindPrintedItems(List<PrintDocumentInfo> info)
		{
			_queue.AddRange(info);
		}

		public void SetVisibleListening(bool visible)
		{
			this.DoInvoke(() => _btnListening.Visible = visible);
		}

		public void SetScanVisible(bool showScan)
		{
			this.DoInvoke(() => _btnScan.Visible = showScan);
		}
	}
}
