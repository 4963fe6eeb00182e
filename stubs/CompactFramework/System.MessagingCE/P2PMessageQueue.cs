// Stand-in for the Compact Framework's point-to-point message queues (System.MessagingCE).
// Queues are found by name, so a writer and a reader opened on one name share their messages;
// each message is read once. A reader raises DataOnQueueChanged on its own thread when messages
// arrive, and its handlers run one after another, in the order the messages were sent.
using System;
using System.Collections.Generic;
using System.Threading;

namespace System.MessagingCE
{
    public class P2PMessageQueue
    {
        const int MaxMessages = 64;

        class Shared
        {
            public readonly Queue<byte[]> Messages = new Queue<byte[]>();
            public int Sent;
        }

        static readonly Dictionary<string, Shared> queues = new Dictionary<string, Shared>();

        readonly Shared shared;
        EventHandler dataOnQueueChanged;
        Thread notifier;

        public P2PMessageQueue(bool forReading, string name)
        {
            lock (queues)
            {
                if (!queues.TryGetValue(name, out shared))
                {
                    shared = new Shared();
                    queues.Add(name, shared);
                }
            }
        }

        /// <summary>
        /// Raised on the reader's own thread after messages arrive.
        /// </summary>
        public event EventHandler DataOnQueueChanged
        {
            add
            {
                lock (shared)
                {
                    dataOnQueueChanged += value;
                    if (notifier == null)
                    {
                        notifier = new Thread(Notify);
                        notifier.IsBackground = true;
                        notifier.Start();
                    }
                }
            }
            remove
            {
                lock (shared)
                {
                    dataOnQueueChanged -= value;
                }
            }
        }

        /// <summary>
        /// Waits up to timeoutMs (-1: without end) for room in the queue; false when none came.
        /// </summary>
        public bool Send(Message msg, int timeoutMs)
        {
            lock (shared)
            {
                if (!WaitWhile(() => shared.Messages.Count >= MaxMessages, timeoutMs))
                {
                    return false;
                }
                shared.Messages.Enqueue((byte[])msg.MessageBytes.Clone());
                shared.Sent++;
                Monitor.PulseAll(shared);
                return true;
            }
        }

        /// <summary>
        /// Takes the next message into msg, waiting up to timeoutMs; false when there was none.
        /// </summary>
        public bool Receive(Message msg, int timeoutMs)
        {
            lock (shared)
            {
                if (!WaitWhile(() => shared.Messages.Count == 0, timeoutMs))
                {
                    return false;
                }
                msg.MessageBytes = shared.Messages.Dequeue();
                Monitor.PulseAll(shared);
                return true;
            }
        }

        /// <summary>
        /// Under the lock of shared: waits while blocked holds, up to timeoutMs (-1: without end);
        /// false when the time ran out first.
        /// </summary>
        bool WaitWhile(Func<bool> blocked, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (blocked())
            {
                int left = timeoutMs < 0 ? Timeout.Infinite : (int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds);
                if (left == 0 || !Monitor.Wait(shared, left))
                {
                    return false;
                }
            }
            return true;
        }

        void Notify()
        {
            int seen = 0;
            while (true)
            {
                EventHandler handlers;
                lock (shared)
                {
                    while (shared.Sent == seen || shared.Messages.Count == 0)
                    {
                        seen = shared.Sent;
                        Monitor.Wait(shared);
                    }
                    seen = shared.Sent;
                    handlers = dataOnQueueChanged;
                }
                if (handlers != null)
                {
                    handlers(this, EventArgs.Empty);
                }
            }
        }
    }
}
