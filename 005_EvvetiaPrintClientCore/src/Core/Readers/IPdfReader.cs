using System.Collections.Generic;
using System.Drawing;

namespace Evvetia.Print.Client.Core.Core.Readers
{
    /// <summary>
    /// Reads a document page by page. Call LoadDocument first, then GetPage while HasMorePages is
    /// true.
    /// </summary>
    public interface IPdfReader
    {
        bool LoadDocument();

        Image GetPage();
        bool HasMorePages { get; }

        string DocumentName { get; }

        string PackNumber { get; }

        /// <summary>
        /// Количество облостей, выделенных для печати.<para>Ранее вычислялось относительно филов и страниц кима</para>
        /// </summary>
        int PageCount { get; }

        bool IsFirstPage { get; }

        void Dispose();

        List<Image> Images { get; }
    }
}
