/*
 * Serves a document's pre-rendered page images one at a time from a queue. LoadDocument must run
 * before paging, because it sets PageCount from the queue size and resets CurrentPage. Until it
 * runs, PageCount is 0 and HasMorePages is false. Each GetPage call dequeues one image and
 * advances CurrentPage, so each page can be read only once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Evvetia.Print.Client.Core.Core.Readers
{
    internal class PdfReader : IPdfReader
    {
        #region Properties

        public List<Image> Images { get; private set; }

        public string DocumentName { get; private set; }

        public int PageCount { get; set; }

        public string PackNumber { get; private set; }

        #endregion

        #region Implementation of Printer

        public bool HasMorePages
        {
            // With 3 pages loaded, this stays true for three GetPage calls and then turns false.
            get { return CurrentPage < PageCount; }
        }

        /// <summary>
        /// True at most once per instance: the first read clears the flag and reports whether no
        /// page has been taken yet, and every later read is false.
        /// </summary>
        public bool IsFirstPage
        {
            get
            {
                if (isFirstPage)
                {
                    isFirstPage = false;

                    return (CurrentPage == 0);
                }

                return false;
            }
        }

        #endregion

        #region Data

        private int CurrentPage;

        private readonly Queue<Image> Pages;

        private bool isFirstPage = true;

        #endregion

        #region Constructor

        public PdfReader(IEnumerable<Image> documentData, string docName, string packNumber)
        {
            Images = new List<Image>();
            Pages = new Queue<Image>(documentData);

            if (Pages == null)
            {
                throw new ArgumentNullException("Пустой файл");
            }

            PackNumber = packNumber;

            DocumentName = docName;
        }

        #endregion

        #region IPdfReader implementation

        public bool LoadDocument()
        {
            try
            {
                CurrentPage = 0;

                PageCount = Pages.Count;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Dequeue throws InvalidOperationException on an empty queue, so check HasMorePages first.
        /// </summary>
        public Image GetPage()
        {
            var image = Pages.Dequeue();

            CurrentPage++;

            return image;
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Empties the queue without disposing the images it held.
        /// </summary>
        public void Dispose()
        {
	        Pages?.Clear();
        }

        #endregion
    }
}
