// Stand-in for Prism (Prism.Core/Prism.Wpf, not served): Prism.Modularity.ModuleInitializeException,
// only the constructor 011's DbInitializationException calls.
using System;

namespace Prism.Modularity
{
    /// <summary>
    /// Raised when a module fails while it is being initialised.
    /// </summary>
    [Serializable]
    public class ModuleInitializeException : Exception
    {
        public ModuleInitializeException(string message) : base(message)
        {
        }
    }
}
