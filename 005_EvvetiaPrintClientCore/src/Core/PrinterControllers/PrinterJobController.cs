/*
 * Blocks the caller until a group of named print jobs leaves the spooler queue, or until a timeout
 * passes, and then cancels those documents. The constructor subscribes to WMI print-status events.
 * Both that handler and a background polling loop can set the shared _released flag and signal
 * _printerHandler, whichever sees the queue empty first. Start must be called once per instance,
 * because it is the only place that removes the handler. The logger and WMI service are resolved
 * from the container on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Services;
using Evvetia.Common.WMI;

namespace Evvetia.Print.Client.Core.Core.PrinterControllers
{
    public class PrinterJobController
    {
        /// <summary>
        /// Names of the print documents watched as one group; matching is by exact string equality.
        /// </summary>
        private readonly IEnumerable<string> _documentName;
        /// <summary>
        /// Set by the event handler, by the poll loop or by Start itself; once it is true, the poll
        /// loop stops.
        /// </summary>
        private bool _released;
        protected ILogger Logger => AutofacBuilder.Get<ILogger>();
        protected IWmiService WmiService => AutofacBuilder.Get<IWmiService>();

        /// <summary>
        /// Signalled when the group has left the queue; Start waits on it.
        /// </summary>
        private readonly EventHandleLock _printerHandler = new EventHandleLock();

        public PrinterJobController(IEnumerable<string> documentName)
        {
            _documentName = documentName;
            AutofacBuilder.Get<IWMIEvents>().OnPrintingChangeStatus += ReleaseWait;
        }

        /// <summary>
        /// A WMI print-status event for one of the documents ends the wait once none of them is
        /// still queued.
        /// </summary>
        private void ReleaseWait(object sender, WmiEventArrivedEventArgs args)
        {
            // Reacts only to events for a watched document, and only when no watched document is
            // still queued. A single finished job in a group of three therefore does not release
            // the wait.
            if (_documentName.Any(x => x == args.Document) && !_documentName.Any(x => WmiService.ExistPrintJob(x)))
            {
                Logger.Info(string.Join(", ", _documentName) + "wmi handle");
                _released = true;
                Thread.Sleep(100);
                _printerHandler.Set();
            }
        }

        /// <summary>
        /// Returns true only when every document is queued. A miss is checked again after two more
        /// seconds, so the call takes one to three seconds.
        /// </summary>
        private bool ExistPrintJob(IEnumerable<string> documentName)
        {
            Thread.Sleep(1000);
            var res = documentName.All(x => WmiService.ExistPrintJob(x));
            if (!res)
            {
                Thread.Sleep(2000);
                res = documentName.All(x => WmiService.ExistPrintJob(x));
                Logger.Info("ExistPrintJob  " + string.Join(", ", _documentName) + " " + res);
            }

            Logger.Info("ExistPrintJob return " + string.Join(", ", _documentName) + " " + res);
            return res;
        }

        /// <summary>
        /// The wait starts only when all documents were seen in the queue; otherwise the group is
        /// treated as already released.
        /// </summary>
        public void Start()
        {
            if (!_released && ExistPrintJob(_documentName))
            {
                // Polls every two seconds alongside the WMI events, and ends once no document is
                // queued or _released is set elsewhere.
                TaskPool.WorkItem(() =>
                {
                    while (!_released)
                    {
                        if (_documentName.Any(x => WmiService.ExistPrintJob(x)))
                        {
                            Thread.Sleep(2000);
                        }
                        else
                        {
                            Logger.Info(string.Join(", ", _documentName) + "wmi handle2");
                            _released = true;
                            _printerHandler.Set();
                            return;
                        }
                    }
                });
                // Returns on the signal or after 30 seconds; after a timeout _released stays
                // false, and the final log line records it.
                _printerHandler.WaitEvent(TimeSpan.FromSeconds(30));
            }
            else
            {
                _released = true;
            }

            // Cancellation runs on every path, including after a timeout, so any job still queued
            // is removed.
            foreach (var doc in _documentName)
            {
                AutofacBuilder.Get<IWmiService>().CancelDocumentPrinting(doc);
            }

            Thread.Sleep(1000);

            // Detaches the handler so later WMI events no longer reach this instance.
            AutofacBuilder.Get<IWMIEvents>().OnPrintingChangeStatus -= ReleaseWait;

            Logger.Info(string.Join(", ", _documentName) + " " + _released + "return Value");
        }
    }
}
