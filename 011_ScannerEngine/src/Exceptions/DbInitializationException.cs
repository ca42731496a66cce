/*
 * Derives from Prism's ModuleInitializeException, so handlers for module initialization failures
 * catch it too.
 */
using Prism.Modularity;

namespace Scanner.Engine.Exceptions
{
    public class DbInitializationException : ModuleInitializeException
    {
        public DbInitializationException(string msg) : base(msg)
        {
        }
    }
}
