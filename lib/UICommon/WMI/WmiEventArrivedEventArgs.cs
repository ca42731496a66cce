using System;

namespace Evvetia.Common.WMI
{
    /// <summary>
    /// A print job event: the document whose job changed status or left the spooler.
    /// </summary>
    public class WmiEventArrivedEventArgs : EventArgs
    {
        public WmiEventArrivedEventArgs(string document)
        {
            Document = document;
        }

        public string Document { get; }
    }
}
