// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms.MessageWindow: a window that
// only receives messages. Each window gets its own Hwnd; a message posted to that Hwnd (by a
// driver through Coredll's PostMessage) is queued and handed to the window's WndProc on one
// dispatching thread, the stand-in's message loop, in the order posted.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.WindowsCE.Forms
{
    public class MessageWindow
    {
        delegate bool MessageSink(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("Coredll.dll")]
        static extern void RegisterMessageSink(MessageSink sink);

        static readonly Dictionary<IntPtr, MessageWindow> windows = new Dictionary<IntPtr, MessageWindow>();
        static readonly Queue<Message> queue = new Queue<Message>();
        static readonly MessageSink sink = Post;
        static int lastHwnd = 0x10000;
        static Thread loop;

        readonly IntPtr hwnd;

        public MessageWindow()
        {
            lock (windows)
            {
                if (loop == null)
                {
                    RegisterMessageSink(sink);
                    loop = new Thread(Dispatch);
                    loop.IsBackground = true;
                    loop.Name = "MessageWindow loop";
                    loop.Start();
                }
                hwnd = new IntPtr(++lastHwnd);
                windows.Add(hwnd, this);
            }
        }

        public IntPtr Hwnd
        {
            get { return hwnd; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        static bool Post(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            lock (windows)
            {
                if (!windows.ContainsKey(hWnd))
                {
                    return false;
                }
                queue.Enqueue(Message.Create(hWnd, msg, wParam, lParam));
                Monitor.PulseAll(windows);
                return true;
            }
        }

        static void Dispatch()
        {
            while (true)
            {
                Message m;
                MessageWindow target;
                lock (windows)
                {
                    while (queue.Count == 0)
                    {
                        Monitor.Wait(windows);
                    }
                    m = queue.Dequeue();
                    if (!windows.TryGetValue(m.HWnd, out target))
                    {
                        continue;
                    }
                }
                target.WndProc(ref m);
            }
        }
    }
}
