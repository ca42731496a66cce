/*
 * Keeps wizard steps on a stack: the constructor and SetStep push, and each read of CurrentStep
 * pops the latest step.
 */
namespace Evvetia.Print.Client.Core.Services
{
    using System;
    using System.Collections.Generic;

    using Evvetia.Common.MVP.Wizard;

    public class CommandStep : IDisposable
    {
        private readonly Stack<IWizardStep> _steps = new Stack<IWizardStep>();

        public CommandStep(IWizardStep step)
        {
            _steps.Push(step);
        }

        public CommandStep()
        {
        }

        public void SetStep(IWizardStep step)
        {
            _steps.Push(step);
        }

        /// <summary>
        /// Reading removes the step, and reading an empty stack throws, so check IsEmpty first.
        /// </summary>
        public IWizardStep CurrentStep => _steps.Pop();

        public void Reset()
        {
            _steps.Clear();
        }

        public bool IsEmpty()
        {
            return _steps.Count == 0;
        }

        public void Dispose()
        {
            Reset();
        }
    }
}
