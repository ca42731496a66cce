/*
 * Keeps one process-wide FIFO of DataEvvetia records waiting to print, reached through Instance.
 * Producers call Add, which ignores nulls and any record equal by name to one already queued.
 * Consumers call GetItem, which dequeues an item and remembers its name in UsedKims, or PeekItem,
 * which looks without removing. A single static lock guards both the queue and the lazy creation
 * of the instance.
 */
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Services;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Evvetia.Print.Client.Core.Services
{
    public class PrintQueue
    {
        private PrintQueue()
        {
        }

        private static PrintQueue _printQueue = null;
        /// <summary>
        /// Static, so it also serves as the lock for every instance member.
        /// </summary>
        private static readonly object locker = new object();
        private readonly Queue<DataEvvetia> _queue = new Queue<DataEvvetia>();
        /// <summary>
        /// Names of items handed out by GetItem. Clear leaves this set as it is.
        /// </summary>
        private readonly HashSet<string> _usedKims = new HashSet<string>();

        public IEnumerable<string> ItemPath
        {
            get
            {
                lock (locker)
                {
                    // Copies the paths into an array while the lock is held, so callers enumerate
                    // a snapshot.
                    return _queue.Select(x => x.DiskPathEvvetia).ToArray();
                }
            }
        }

        /// <summary>
        /// Returns the live set itself, outside the lock.
        /// </summary>
        public HashSet<string> UsedKims => _usedKims;

        public void Add(DataEvvetia item)
        {
            lock (locker)
            {
                if (item == null) return;

                // Contains uses DataEvvetia.Equals, so a second file with the same EvvetiaName is
                // dropped even if its path differs.
                if (!_queue.Contains(item))
                {
                    _queue.Enqueue(item);
                }
            }
        }

        public DataEvvetia GetItem()
        {
            lock (locker)
            {
                // Returns null rather than throwing when the queue is empty.
                if (_queue.Count > 0)
                {
                    var item = _queue.Dequeue();
                    if (item != null)
                        _usedKims.Add(item.EvvetiaName);
                    return item;
                }
                else
                    return null;
            }

        }

        public DataEvvetia PeekItem()
        {
            lock (locker)
            {
                if (_queue.Count > 0)
                {
                    return _queue.Peek();
                }
                else
                    return null;
            }

        }

        public int CountItem { get { return _queue.Count; } }

        public static PrintQueue Instance
        {
            get
            {
                // The first, unlocked test skips the lock once the instance exists. The second
                // test, inside the lock, stops two first callers from each creating an instance.
                if (_printQueue == null)
                {
                    lock (locker)
                    {
                        if (_printQueue == null)
                        {
                            return _printQueue = new PrintQueue();
                        }
                        else
                            return _printQueue;
                    }
                }
                else
                    return _printQueue;

            }
        }

        public void Clear()
        {
            lock (locker)
            {
                while (_queue.Count > 0)
                {
                    _queue.Dequeue();
                }
            }
        }

    }
}
