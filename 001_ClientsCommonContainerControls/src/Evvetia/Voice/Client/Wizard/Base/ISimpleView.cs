using System;

namespace  Evvetia.Voice.Client.Wizard.Base
{
    /// <summary>
    /// Представление элемента мастера (шаг, область файла шага)
    /// </summary>
    public interface ISimpleView<TModel>
        where TModel : Clients.Common.ContainerControls.Core.BaseModel
    {
        event Action OnViewLoad;

        bool Visible { get; set; }

        /// <summary>
        /// Валидация всех полей формы
        /// </summary>
        /// <param name="showMessages">Показывать/не показывать сообщения с ошибками</param>
        /// <returns>Валидна/не валидна форма</returns>
        bool ValidateForm(bool showMessages);

        /// <summary>
        /// TransparentPresenter passes null here when it was given a model of another type.
        /// </summary>
        void SetModel(TModel model);

        TModel GetModel();

    }
}
