/*
 * A scrollable list with one print item control per document, matched by DocumentName. AddRange
 * rebuilds the whole list, and UpdateItem either restyles the existing controls or creates a new
 * item through IPrintItemManager. Each new item gets a handler that marks its document as rejected
 * after printing, logs the event and optionally refreshes the caller's statistics.
 */
using System.Linq;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Extensions;
using System.Windows.Forms;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.Client.Core.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Controls;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Client.Core.Wizard.Controls
{
    public class PrintEvvetiaQueue : UserControl
    {
        private IContainer components;
        private Panel container;

        /// <summary>
        /// This value is read only when an item is created, so changing it leaves existing items as
        /// they are.
        /// </summary>
        public bool ShowBreakAfterPrint { get; set; }

        public PrintEvvetiaQueue()
        {
            InitializeComponent();
        }

        public void AddRange(IEnumerable<PrintDocumentInfo> printings, Action refreshStatistic = null)
        {
            // BeginInvoke only queues the rebuild, so the method returns first and printings is
            // enumerated later on the UI thread. Controls.Clear does not dispose the removed
            // controls, so they are disposed explicitly.
            this.BeginInvoke(() =>
            {
                var removed = container.Controls.Cast<Control>().ToArray();
                container.Controls.Clear();
                foreach (var control in removed)
                    control.Dispose();
                foreach (var info in printings)
                    UpdateItem(info, refreshStatistic);
            });
        }

        public void UpdateItem(PrintDocumentInfo info, Action refreshStatistic = null)
        {
            this.DoInvoke(() =>
            {
                // Find matches controls by Name, searching nested controls too. An item is updated
                // only if its Name equals DocumentName; otherwise a new item is appended.
                var items = container.Controls.Find(info.DocumentName, true);
                if (items.Any())
                {
                    foreach (var control in items)
                        (control as PrintItem).SetPrintStatus(info.ImageType, info.StatusMessage);
                }
                else
                {
                    var item = GetPrintItem(info, ShowBreakAfterPrint);

                    // The handler captures this info and item. It sets the Break status, message,
                    // error image and date, logs the rejection, redraws the item, hides its reject
                    // option and then calls refreshStatistic when one was given.
                    item.BreakAfterPrint += () =>
                    {
                        UIPrintCommon.Logger.Info($"Пользователь пометил КИМ {info.DocumentName} как бракованный после печати");
                        info.PrintDocumentStatus = PrintDocumentStatus.Break;
                        info.StatusMessage = "Забракован";
                        info.ImageType = ImageType.Error;
                        info.PrintStatusDate = DateTime.Now;
                        Core.Loggers.Events.LogPrintDone(ActionEnum.Brak, info);
                        item.SetPrintStatus(info.ImageType, info.StatusMessage);
                        item.ShowBreakAfterPrint = false;
                        refreshStatistic?.Invoke();
                    };

                    item.SetPrintStatus(info.ImageType, info.StatusMessage);
                    container.Controls.Add(item);
                }
            });
        }

        private PrintItem GetPrintItem(PrintDocumentInfo info, bool showBreakAfterPrint)
        {
            // The manager is resolved from the container on every call.
            return AutofacBuilder.Get<IPrintItemManager>().GetPrintItem(info, showBreakAfterPrint);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            container = new Panel();
            SuspendLayout();

            container.AutoScroll = true;
            container.BackColor = Color.White;
            container.BorderStyle = BorderStyle.FixedSingle;
            container.Cursor = Cursors.Default;
            container.Dock = DockStyle.Fill;
            container.Location = new Point(0, 0);
            container.Name = "container";
            container.Size = new Size(1157, 545);
            container.TabIndex = 6;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(container);
            Name = "PrintEvvetiaQueue";
            Size = new Size(1157, 545);
            ResumeLayout(false);
        }
    }
}
