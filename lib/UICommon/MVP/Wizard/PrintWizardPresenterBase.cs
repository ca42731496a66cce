using System;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure;

namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// Base of the wizard step presenters. The view is given, or made from its type. DisplayStep
    /// has the host show the step; the navigation goes through the <see cref="WizardNavigator"/>
    /// the step was added to.
    /// </summary>
    public abstract class PrintWizardPresenterBase<TView> : IWizardStep where TView : IWizardView
    {
        protected PrintWizardPresenterBase(Type viewType, WizardType wizardType)
            : this((TView)Activator.CreateInstance(viewType), wizardType)
        {
        }

        protected PrintWizardPresenterBase(TView view, WizardType wizardType)
        {
            View = view;
            WizardType = wizardType;
        }

        public TView View { get; }

        public WizardType WizardType { get; }

        public WizardNavigator Navigator { get; set; }

        public Control CurrentView => View as Control;

        protected static ILogger Logger => AutofacBuilder.Get<ILogger>();

        public abstract string StepName { get; }

        public virtual string Description { get; protected set; }

        public virtual bool FinishPrintIsVisible => false;

        public virtual bool ShowActivePrinter => false;

        public virtual bool WizardButtonsIsVisible => true;

        public virtual bool ChangePrinterIsVisible => false;

        public virtual bool KeyUploadIsVisible => false;

        public virtual bool ScanIsVisible => false;

        public virtual bool SetListenigDeviceIsVisible => false;

        public virtual bool WizardBreadcumbIsVisible => false;

        public virtual bool ShowActiveAudioDevice => false;

        public virtual bool IsDirectOnly => false;

        /// <summary>By default the step is completed when its view validates without messages.</summary>
        public virtual bool IsStepCompleted => View.ValidateForm(false);

        /// <summary>Shows the step in the host; the overrides then fill the view.</summary>
        public virtual void DisplayStep()
        {
            Navigator?.OnStepDisplayed(this);
        }

        public virtual bool TryToBack()
        {
            return ToBackStep();
        }

        /// <summary>Goes on only when the view's input is complete (the user is told what is missing).</summary>
        public virtual bool TryToNext()
        {
            return View.ValidateForm(true) && ToNextStep();
        }

        /// <summary>Asks the user to confirm closing the station.</summary>
        public virtual bool TryToClose(string stationName)
        {
            return MessageBox.Show(CurrentView, $"Завершить работу: {stationName}?", stationName,
                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        protected bool ToStep(Type presenterType)
        {
            return Navigator != null && Navigator.Show(Navigator.Find(presenterType));
        }

        protected bool ToStep(string presenterFullTypeName)
        {
            return Navigator != null && Navigator.Show(Navigator.Find(presenterFullTypeName));
        }

        protected bool ToNextStep()
        {
            return Navigator != null && Navigator.Next();
        }

        protected bool ToBackStep()
        {
            return Navigator != null && Navigator.Back();
        }
    }
}
