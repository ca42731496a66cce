using System;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Lists printers and sends PDF documents to them.
    /// </summary>
    public interface IPrintService
    {
        /// <summary>
        /// Printer names accepted by PrintPdf as printerName.
        /// </summary>
        string[] GetPrinterList();

        /// <summary>
        /// Печать pdf
        /// </summary>
        /// <param name="printerName">Имя принтера</param>
        /// <param name="doc">Данные pdf</param>
        /// <param name="docName">Имя распечатки в очереди принтера</param>
        /// <param name="onPrinted">Вызывается, когда документ попадет в очередь печати</param>
        void PrintPdf(string printerName, byte[] doc, string docName, Action<bool> onPrinted = null);
    }
}
