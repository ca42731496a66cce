/*
 * Serves DataEvvetia records to the print flow from the shared PrintQueue while an IEvvetiaManager
 * fills it. Start passes the manager two EventHandleLock events, a cancellation source and the
 * queue. DoRead sets the reader-side event and, when the queue is empty, waits on the UI-side
 * event. The constructor subscribes to disc and volume changes so the queue is emptied when media
 * goes away. Dispose cancels, releases the reader event and empties the queue.
 */
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Entitis;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Services;
using Evvetia.Entities.Entity;
using System;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Extension;
using Evvetia.Print.Client.Core.Core;

namespace Evvetia.Print.Client.Core.Services
{
    public class ReactiveReadService : IReactiveReadService<DataEvvetia>, IDisposable
    {
        /// <summary>
        /// DoRead waits on this while the queue is empty, and Start hands it to the manager.
        /// </summary>
        private readonly EventHandleLock _lockUiEvent = new EventHandleLock();
        /// <summary>
        /// Set by DoRead when it is locked and always by Dispose; Start hands it to the manager.
        /// </summary>
        private readonly EventHandleLock _lockMeEvent = new EventHandleLock();
        /// <summary>
        /// One source for the service's whole life. Dispose cancels it and it is never recreated,
        /// so a Start after Dispose passes a cancelled source.
        /// </summary>
        private readonly CancellationTokenSource _tokenSource = new CancellationTokenSource();

        private readonly ILogger _logger;
        private readonly IApp _app;
        private readonly PrintQueue _printQueue;
        private readonly IEvvetiaManager _evvetiaManager;

        private IEnvironmentService _environment;
        private DataEvvetia _currentEvvetia;
        /// <summary>
        /// Number of records to read from disc. DoReadFromDisk sets it and passes it to Start.
        /// </summary>
        private int _length;

        public ReactiveReadService(IEnvironmentService environment, ILogger logger, IApp app,
            IEvvetiaManager evvetiaManager)
        {
            _logger = logger;
            _app = app;
            _environment = environment;
            _evvetiaManager = evvetiaManager;

            // This is the process-wide singleton, so Clear here also empties the queue for every
            // other user of PrintQueue.
            _printQueue = PrintQueue.Instance;

            // When disc media changes with isIn false outside USB mode, pending records are thrown
            // away.
            environment.ModificationCdRom(isIn =>
            {
                //Если не режим USB и изменены диски, тогда очищаем очередь
                if (!isIn && !Events.IsUsb() )
                    Clear();
            });

            environment.VolumeChange((device, flag) =>
            {
                // In USB mode, a volume change with flag false on a device whose full path matches
                // a configured CdRom name also throws away pending records.
                if (!flag && AutofacBuilder.Get<IConfigurator>().CdRom.CdRomNames.Any(x => Path.GetFullPath(x) == Path.GetFullPath(device)) && Events.IsUsb())
                    Clear();
            });
        }


        public bool IsEmptyQueue() => _printQueue.CountItem == 0;

        public DataEvvetia GetNextEvvetia()
        {
            try
            {
                return _currentEvvetia = _printQueue.GetItem();
            }
            finally
            {
                // Runs even if GetItem throws, and lifts _length to at least 2: 0 or 1 become 2,
                // and 5 stays 5.
                if (_length <= 1)
                    _length = 2;
            }
        }

        public DataEvvetia PeekNextEvvetia() => _printQueue.PeekItem();

        public DataEvvetia ReadEvvetia(string evvetiaPath) => CdDataReader.Read(evvetiaPath);

        public void DoRead()
        {
            _environment.AsyncRun(() =>
            {
                _logger.LoggerState(this, "DoReader()", true, "Считать еще");
            });
            // Wakes the reader only if it is waiting. The caller then blocks on the UI event only
            // when nothing is queued.
            if (_lockMeEvent.IsLock)
                _lockMeEvent.Set();
            if (IsEmptyQueue())
                _lockUiEvent.WaitEvent();
        }

        public void DoReadFromDisk()
        {
            // The count comes from CdRomUtils, not from a caller argument.
            _length = CdRomUtils.GetInstance().NeedToPrintEvvetiaCount;
            _environment.AsyncRun(() =>
            {
                _logger.LoggerState(this, $"DoReadFromDisk({_length})", true, "Кимы на диске закончились");
            });

            // The manager reads the disc at once and runs no reader to wake, so the disc is read
            // here again, as at the step's start.
            Start(_length);
        }

        public void Start(int count)
        {
            // Both events, the token source and the shared queue are passed in, so the manager
            // fills the same queue that GetNextEvvetia drains.
            _evvetiaManager.ReadAllKims(_lockMeEvent, _lockUiEvent, count, _tokenSource, _printQueue);
        }

        public void Clear()
        {
            if (_printQueue != null)
                _printQueue.Clear();
        }

        public int CountEvvetiaInQueue()
        {
            return _printQueue.CountItem;
        }

        public void Dispose()
        { 
            // Cancels first, then sets the reader event so a reader blocked on it is released
            // after the token is already cancelled, then drops pending records.
            _tokenSource.Cancel();
            _lockMeEvent.Set();
            Clear();
        }

        public void Add(DataEvvetia item)
        {
            _printQueue.Add(item);
        }
    }

}
