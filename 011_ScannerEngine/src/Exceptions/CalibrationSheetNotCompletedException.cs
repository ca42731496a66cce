/*
 * Plain exception carrying a caller-supplied message about an incomplete calibration sheet.
 */
using System;

namespace Scanner.Engine.Exceptions
{
    public class CalibrationSheetNotCompletedException : Exception
    {
        public CalibrationSheetNotCompletedException(string message) : base(message)
        {
        }
    }
}
