/*
 * Producer/consumer pair that passes Asset objects through a shared Queue<Asset>, guarded by
 * locking the queue's SyncRoot. The writer thread enqueues the whole asset array and signals an
 * auto-reset event for each item. The reader thread wakes on that event, dequeues each queued asset
 * and hands it, with the chosen IWarrantyInfoWriter, to WriteWarrantyInfo. A manual-reset exit event
 * ends the reader's loop once set, and the writer enqueues nothing if it is set already.
 */
using System.Collections.Generic;
using System.Threading;
using System.Collections;

using Torritix.WarrantyInfo.com.torritix.xserv;

using Torritix.WarrantyInfo;

namespace Torritix.WarrantyInfo
{
    /// <summary>
    /// A bunch of Syncronization Events that we will ber using..
    /// </summary>
    public class SyncEvents
    {
        private EventWaitHandle _newItemEvent;
        private EventWaitHandle _exitThreadEvent;
        private WaitHandle[] _eventArray;

        /// <summary>
        /// Initializes a new instance of the SyncEvents class with default values
        /// </summary>
        public SyncEvents()
        {
            // An auto-reset event releases one waiting thread per signal and then resets. Several
            // Sets before a wait collapse into a single wake-up.
            _newItemEvent = new AutoResetEvent(false);
            // A manual-reset event stays signalled once set, so every loop that checks it sees the
            // exit request.
            _exitThreadEvent = new ManualResetEvent(false);

            // The order matters: the reader treats WaitAny index 1 as exit. When both events are
            // signalled, WaitAny returns the lower index, so a pending new-item signal is handled
            // before exit.
            _eventArray= new WaitHandle[2];
            _eventArray[0] = _newItemEvent;
            _eventArray[1] = _exitThreadEvent;
        }

        /// <summary>
        /// Event to signal when the thread should exit.
        /// </summary>
        public EventWaitHandle ExitThreadEvent
        {
            get { return _exitThreadEvent; }
        }

        /// <summary>
        /// Event to signal when the there are service tags available in the queue.
        /// </summary>
        public EventWaitHandle NewItemEvent
        {
            get{ return _newItemEvent; }
        }

        /// <summary>
        /// Event array.
        /// </summary>
        public WaitHandle[] EventArray
        {
            get { return _eventArray; }
        }

    }//end of SYncEvents class


    /// <summary>
    /// This class has the sendbatch thats invoked from the thread for writing Service Tags to the queue.
    /// </summary>
    public class WriteSVCTagsToQueue
    {
        private Queue<Asset> _queue;
        private SyncEvents _syncEvents;
        private Asset[] _assets;

        public WriteSVCTagsToQueue(Queue<Asset> q, SyncEvents e, Asset[] assets)
        {
            _queue = q;
            _syncEvents = e;
            _assets = assets;
        }

        /// <summary>
        /// Thread method that gets the service info to the queue for XSERV to get
        /// </summary>
        public void ThreadRun()
        {
            // Checks the exit event without blocking. Unless it is set, enqueues every asset in
            // _assets once while holding the queue lock.
            if (!_syncEvents.ExitThreadEvent.WaitOne(0, false))
            {
                lock (((ICollection)_queue).SyncRoot)
                {
                    {
                        foreach (Asset asset in _assets)
                        {
                            _queue.Enqueue(asset);
                            // Signals once per enqueued asset so a waiting reader wakes.
                            _syncEvents.NewItemEvent.Set();
                        }
                    }
                }
            }
        }
    }

    public class ReadSVCTagsFromQueue
    {
        private Queue<Asset> _queue;
        private SyncEvents _syncEvents;
        private IWarrantyInfoWriter _userPreferenceWarrantyInfoWriter;

        public ReadSVCTagsFromQueue(Queue<Asset> q, SyncEvents e, IWarrantyInfoWriter userPreferenceWarrantyInfoWriter)
        {
            _queue = q;
            _syncEvents = e;
            _userPreferenceWarrantyInfoWriter = userPreferenceWarrantyInfoWriter;
        }

        /// <summary>
        /// Thread method that takes the assets from the queue and writes their warranty info
        /// </summary>
        public void ThreadRun()
        {
            // Blocks until either event is signalled and stops when the exit event (index 1) is
            // the one returned.
            while (WaitHandle.WaitAny(_syncEvents.EventArray) != 1)
            {
                lock (((ICollection)_queue).SyncRoot)
                {
                    while (_queue.Count > 0)
                    {
                        WriteWarrantyInfo _wm = new WriteWarrantyInfo();
                        // Several Sets can collapse into one wake-up, so each wake-up takes every
                        // queued asset, and one that finds the queue empty takes none.
                        Asset asset = _queue.Dequeue();
                        // The write runs while the queue lock is held, so the producer cannot
                        // enqueue until it finishes.
                        _wm.WriteWarrantyInfomation(asset, _userPreferenceWarrantyInfoWriter);
                    }
                }
            }
        }
    }
}
