/*
 * Protocol-print view that raises OnBack and OnPrintProtokol and is told whether printing
 * succeeded. It also refreshes the result and statistics and can show or hide the calibration page
 * option.
 */
using Evvetia.Crypto.Interfaces;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Entities.Entity;
using System;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

/// <summary>
/// Интерфейс предсатвления печати протокола
/// </summary>
public interface IPrintProtokolView : IWizardView
{
    event Action OnBack;
    event Action OnPrintProtokol;

    void ProtokolPrintComplete(bool isSuccess);
    void RefreshPrintProtokolResult();
    void RefreshStatistic();
    void SetVisibleCalibrationPage(bool visible);
}
