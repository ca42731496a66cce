/*
 * View shown after printing: it binds printed items, refreshes statistics and shows or hides the
 * listening and scan options. It raises events for additional print, completing the exam,
 * listening and scan.
 */
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Datasource.Data;
using System;
using System.Collections.Generic;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

public interface IPrintEvvetiaCompleteView : IWizardView
{
    event Action OnAdditionalPrint;
    event Action OnCompleteExam;
    void RefreshStatistic();
    void BindPrintedItems(List<PrintDocumentInfo> info);
    event Action OnListening;

    void SetVisibleListening(bool visible);
    event Action OnScan;
    void SetScanVisible(bool showScan);
}
