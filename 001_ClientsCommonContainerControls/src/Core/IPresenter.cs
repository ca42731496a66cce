/*
 * Presenter contract over a view of type T: step display, validation, error text, saving, and
 * exchange of BaseModel-derived models.
 */
using System;
using Evvetia.Voice.Client.Wizard.Base;

namespace Clients.Common.ContainerControls.Core
{
    public interface IPresenter<T>
    {
        T CurrentView { get; }

        void DisplayStep();
        Boolean IsValid();
        String ErrorMessage();
        void Save();

        void SetModel<TModel>(TModel model) where TModel : BaseModel;

        TModel GetModel<TModel>() where TModel : BaseModel;
    }
}
