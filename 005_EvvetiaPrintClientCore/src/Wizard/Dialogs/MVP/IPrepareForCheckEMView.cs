using System;
using System.Collections.Generic;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.MVP.Interfaces;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs.MVP;

/// <summary>
/// Preparation of the station for checking the exam materials: station codes, the internet
/// package, the access key and the printer.
/// </summary>
public interface IPrepareForCheckEMView : IView
{
    void Init(StationType type, Dictionary<int, string> regions, int regionCode, int stationCode, bool isInternet,
        string fullPackageFileName, string keyFileName, List<string> printers, string selectedPrinter);

    event Action<int, int> OnStationInfoChanged;
    event Action OnEMChanged;
    event Action<string> OnKeyChanged;
    event Action<string> OnDeviceChanged;

    void SetStationInfo(int regionCode, int stationCode, bool isInternet);
    void SetEm(string text, bool isSuccess);
    void SetKey(string text, bool isSuccess);
    void SetDevice(string deviceName);
}
