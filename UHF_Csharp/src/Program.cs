using System;
using System.Windows.Forms;

namespace UHF_Csharp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
