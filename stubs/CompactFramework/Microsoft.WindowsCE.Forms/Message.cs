// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms.Message: a window message as
// MessageWindow.WndProc receives it.
using System;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        IntPtr hWnd;
        int msg;
        IntPtr wParam;
        IntPtr lParam;

        public IntPtr HWnd
        {
            get { return hWnd; }
        }

        public int Msg
        {
            get { return msg; }
        }

        public IntPtr WParam
        {
            get { return wParam; }
        }

        public IntPtr LParam
        {
            get { return lParam; }
        }

        public static Message Create(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Message m = new Message();
            m.hWnd = hWnd;
            m.msg = msg;
            m.wParam = wParam;
            m.lParam = lParam;
            return m;
        }
    }
}
