/*
 * Presenter for static controls: it casts one view object both to UserControl and to
 * ISimpleView<TModel>, forwards model exchange and validation to that view, leaves DisplayStep and
 * Save empty, and always returns an empty error message.
 */
using System;
using Evvetia.Common.Infrastructure;
using Evvetia.Voice.Client.Wizard.Base;

namespace Clients.Common.ContainerControls.Core
{
    using System.Windows.Forms;
    /// <summary>
    /// Базовый Presenter, для отображения статических контролов на форме
    /// </summary>
    public class TransparentPresenter<T, TModel> : IPresenter<UserControl>
        where TModel : BaseModel
    {
        public ISimpleView<TModel> View { get; set; }
        public UserControl CurrentView { get; set; }



        public TransparentPresenter(T view,
         ILogger logger
            )
        {
            CurrentView = view as UserControl;
            View = view as ISimpleView<TModel>;
        }

        public void SetModel<TModel1>(TModel1 model)
            where TModel1 : BaseModel
        {
            // Because of the as cast, a model that is not a TModel reaches the view as null.
            this.View.SetModel(model as TModel);
        }

        public TModel1 GetModel<TModel1>()
            where TModel1 : BaseModel
        {
            return View.GetModel() as TModel1;
        }


    
        public void DisplayStep()
        {

        }

        public virtual Boolean IsValid()
        {
            
            // Validates without showing messages; derived presenters can override this.
            return this.View.ValidateForm(false);
        }


        public String ErrorMessage()
        {
            return "";
        }


        public void Save()
        {

        }

    }
}
