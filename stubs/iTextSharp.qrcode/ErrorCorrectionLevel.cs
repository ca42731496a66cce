// Stand-in for iTextSharp 5's iTextSharp.text.pdf.qrcode.ErrorCorrectionLevel (classic iTextSharp 5 is not
// served; the served iTextSharp.LGPLv2.Core has no qrcode namespace). Only the QR error-correction levels;
// the QR matrices are made by ZXing.Net in Evvetia.Print.PdfHelper.
namespace iTextSharp.text.pdf.qrcode
{
    public sealed class ErrorCorrectionLevel
    {
        /// <summary>About 7% of the codewords can be restored.</summary>
        public static readonly ErrorCorrectionLevel L = new ErrorCorrectionLevel("L");
        /// <summary>About 15%.</summary>
        public static readonly ErrorCorrectionLevel M = new ErrorCorrectionLevel("M");
        /// <summary>About 25%.</summary>
        public static readonly ErrorCorrectionLevel Q = new ErrorCorrectionLevel("Q");
        /// <summary>About 30%.</summary>
        public static readonly ErrorCorrectionLevel H = new ErrorCorrectionLevel("H");

        private readonly string _name;

        private ErrorCorrectionLevel(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
