/*
 * Carries everything the blank-sheet modifiers need: exam details, barcodes, QR inputs, and flags
 * for test prints and barcode digits.
 */
using System;

namespace PdfPageModifier.Params
{
    public class BlankPageParam
    {
        public BlankPageParam()
        {
            // LinkedBarcode starts as 13 zero characters, so it is never null unless reassigned.
            LinkedBarcode = new string('0', 13);
        }
        public Scheduler.Core.Enums.ExamType ExamType { get; set; }
        public ExamInfoParam ExamInfo { get; set; }
        public string ComputerUniqueHash { get; set; }
        public int ShortTokenName { get; set; }
        public DateTime GenerationDate { get; set; }
        public string Barcode { get; set; }
        public string LinkedBarcode { get; set; }
        public bool IsTestPrint { get; set; }
        public bool WithDigitOnBarcode { get; set; }
    }
}
