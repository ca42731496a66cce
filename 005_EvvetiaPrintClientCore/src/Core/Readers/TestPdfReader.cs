/*
 * Presents one bitmap as a one-page document with a fixed name and an empty pack number; every
 * GetPage call returns that same bitmap.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Evvetia.Print.Client.Core.Core.Readers
{
    internal class TestPdfReader : IPdfReader
    {
        #region Constructor

        public TestPdfReader(Bitmap doc)
        {
            Images = new List<Image>();
            Images.Add(doc);
            testImage = doc;
        }

        #endregion

        #region Data

        private Image testImage;

        #endregion

        #region Properties

        /// <summary>
        /// HasMorePages is true only until the first GetPage call; LoadDocument resets the counter
        /// to 0 so the page can be read again.
        /// </summary>
        public int CurrentPage { get; set; }

        public bool LoadDocument()
        {
            CurrentPage = 0;

            return true;
        }

        public Image GetPage()
        {
            CurrentPage++;

            return testImage;
        }

        #endregion

        #region TestPdfDocument overrides

        public bool HasMorePages
        {
            get { return CurrentPage < 1; }
        }

        public string DocumentName
        {
            get { return "Тестовый документ"; }
        }

        public string PackNumber
        {
            get { return ""; }
        }

        /// <summary>
        /// Always true, unlike the queue-based reader, where it is true only once.
        /// </summary>
        public bool IsFirstPage
        {
            get { return true; }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Drops the reference without disposing the bitmap, which Images still holds; later
        /// GetPage calls return null.
        /// </summary>
        public void Dispose()
        {
            testImage = null;
        }

        #endregion

        #region Implementation of Printer

        public List<Image> Images { get; private set; }

        public int PageCount
        {
            get { return 1; }
        }

        #endregion
    }
}
