/*
 * Carries the outcome of a scan run for one auditory: error text and flags for error, cancel and
 * empty images.
 */
using System;

namespace Scanner.Engine.Services
{
    public class ScanCompletedEventArgs : EventArgs
    {
        public Guid AuditoryId { get; set; }

        public string Error { get; set; }

        public bool HasError { get; set; }

        public bool IsCanceled { get; set; }

        public bool WasEmptyImages { get; set; }
    }
}
