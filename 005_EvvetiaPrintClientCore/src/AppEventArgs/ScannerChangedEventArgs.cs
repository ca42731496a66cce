/*
 * Carries a scanner's name with its selected and checked flags for a scanner change event.
 */
using System;

namespace Evvetia.Print.Client.Core.AppEventArgs
{
    public class ScannerChangedEventArgs : EventArgs
    {
        public string ScannerName { get; set; }
        public bool IsSelected { get; set; }
        public bool IsChecked { get; set; }
    }
}
