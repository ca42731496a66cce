/*
 * Plain exception carrying a caller-supplied message for a wrong calibration sheet.
 */
using System;

namespace Scanner.Engine.Exceptions
{
    public class WrongCalibrationSheetException : Exception
    {
        public WrongCalibrationSheetException(string message) : base(message)
        {
        }
    }
}
