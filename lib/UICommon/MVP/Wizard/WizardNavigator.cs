using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// The ordered steps of a wizard and the way through them. Next goes to the following step in
    /// order that is not direct-only; Back returns to the step shown before; a step can also be
    /// reached by its presenter type or full type name.
    /// </summary>
    public class WizardNavigator
    {
        private readonly List<IWizardStep> _steps = new List<IWizardStep>();
        private readonly Stack<IWizardStep> _history = new Stack<IWizardStep>();

        /// <summary>Raised by a step's DisplayStep, before the step fills its view: the host shows the step.</summary>
        public event Action<IWizardStep> StepDisplayed;

        public IReadOnlyList<IWizardStep> Steps => _steps;

        public IWizardStep Current { get; private set; }

        public void Add(IWizardStep step)
        {
            step.Navigator = this;
            _steps.Add(step);
        }

        public IWizardStep Find(Type presenterType) => _steps.FirstOrDefault(x => x.GetType() == presenterType);

        public IWizardStep Find(string presenterFullTypeName) => _steps.FirstOrDefault(x => x.GetType().FullName == presenterFullTypeName);

        /// <summary>Shows the step, remembering the current one for Back. False when the step is not in this wizard.</summary>
        public bool Show(IWizardStep step)
        {
            if (step == null || !_steps.Contains(step))
            {
                return false;
            }

            if (Current != null && Current != step)
            {
                _history.Push(Current);
            }

            Display(step);
            return true;
        }

        public bool Next()
        {
            var next = _steps.Skip(_steps.IndexOf(Current) + 1).FirstOrDefault(x => !x.IsDirectOnly);
            return Show(next);
        }

        public bool Back()
        {
            IWizardStep previous;
            if (_history.Count > 0)
            {
                previous = _history.Pop();
            }
            else
            {
                previous = _steps.Take(Math.Max(_steps.IndexOf(Current), 0)).LastOrDefault(x => !x.IsDirectOnly);
                if (previous == null)
                {
                    return false;
                }
            }

            Display(previous);
            return true;
        }

        internal void OnStepDisplayed(IWizardStep step) => StepDisplayed?.Invoke(step);

        private void Display(IWizardStep step)
        {
            Current = step;
            step.DisplayStep();
        }
    }
}
