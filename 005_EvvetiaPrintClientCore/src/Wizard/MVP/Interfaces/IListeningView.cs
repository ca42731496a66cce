using Evvetia.Common.MVP.Wizard;
using System;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

/// <summary>
/// Интерфейс представления аудирования
/// </summary>
public interface IListeningView : IWizardView
{
    /// <summary>
    /// OnBack and OnCompleteExam are the two ways to leave the listening step.
    /// </summary>
    event Action OnBack;

    event Action OnCompleteExam;

    /// <summary>
    /// Активное устройство
    /// </summary>
    /// <param name="device"></param>
    void SetDevice(string device);

    /// <summary>
    /// Старт воспроизведения, и если volume = 0, то режим паузы
    /// </summary>
    /// <param name="file">Массив байт</param>
    /// <param name="volume">Громкость</param>
    void Start(byte[] file, float volume);

    /// <summary>
    /// Стоп воспроизведения
    /// </summary>
    void Stop();
    /// <summary>
    /// Adds a message control to the view; ClearMessages removes all of them.
    /// </summary>
    void AddMessage(Control item);
    void ClearMessages();
    event Action OnScan;
    /// <summary>
    /// isScanAllowed decides whether the scan button is offered.
    /// </summary>
    void SetButtons(bool isScanAllowed);
    event Action OnPrintPreparation;
    void SetVisiblePrintPrepartion(bool visible);
}
