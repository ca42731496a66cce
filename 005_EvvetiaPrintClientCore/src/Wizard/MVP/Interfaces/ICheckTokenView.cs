using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Datasource.Data;
using System;
using UICommon;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

/// <summary>
/// Интерфейс представления проверки токена
/// </summary>
public interface ICheckTokenView : IWizardView
{
    /// <summary>
    /// Колбэк при нажатии готовности к печати
    /// </summary>
    event Action OnPrint;

    /// <summary>
    /// По завершению активации какого либо компонента
    /// </summary>
    event Action OnPaintView;

    /// <summary>
    /// Проверка подсоединенного токена
    /// </summary>
    event Action OnCheckToken;

    /// <summary>
    /// Shows or hides the listening controls.
    /// </summary>
    void ShowListening(bool visible);

    /// <summary>
    /// Как только ПО распознает смену состояния подсоединенного к нему USB,
    /// то требуется выполнить обновление строки состояния данного USB.
    /// </summary>
    void RefreshTokenStatus();

    /// <summary>
    /// При создании формы
    /// </summary>
    void SetupForm(AdditionalPrintInfo additional);

    /// <summary>
    /// Установка значения
    /// </summary>
    /// <param name="text"></param>
    void SetValueInLabel(string text);

    /// <summary>
    /// Как только ПО распознает смену состояния подсоединенного к нему USB,
    /// то требуется выполнить обновление строки состояния данного USB.
    /// </summary>
    void UpdateConnectToken();

    /// <summary>
    /// Включает кнопку аудирования
    /// </summary>
    event Action OnGoToListening;
    /// <summary>
    /// Listening decryption and saving the OGG file are separate requests to the presenter.
    /// </summary>
    event Action OnDecriptListening;
    event Action OnSaveOgg;
    /// <summary>
    /// A null count is allowed to mean the participant count is unknown.
    /// </summary>
    void SetParticipantCount(int? count);
    void AddMessage(Item item);
    void ClearMessages();
    void SkipPrintVisible(bool visible);
    void SaveOggVisible(bool visible);
}
