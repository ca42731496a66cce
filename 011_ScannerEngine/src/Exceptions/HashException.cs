/*
 * Plain exception carrying a caller-supplied message for hash errors.
 */
using System;

namespace Scanner.Engine.Exceptions
{
    public class HashException : Exception
    {
        public HashException(string message) : base(message)
        {
        }
    }
}
