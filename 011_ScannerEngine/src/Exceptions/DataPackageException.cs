/*
 * Wraps the underlying exception under a fixed message about failing to build a package.
 */
using System;

namespace Scanner.Engine.Exceptions
{
    public class DataPackageException : Exception
    {
        public DataPackageException(Exception ex) : base("Ошибка формирования пакета.", ex)
        {
            
        }

    }
}
