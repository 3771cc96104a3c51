/*
 * Starts the Windows Forms app with MainForm only when no other instance holds a machine-wide
 * named mutex, so a second launch exits at once.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace IXVILIA.SocketServer
{
    static class Program
    {
        [DllImport("user32.dll", SetLastError = true)]
        static extern void SwitchToThisWindow(IntPtr hWnd, bool turnOn);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string appGuid = "159c3374-7735-4b83-92d2-fc176b2f876c";
            // The Global\ prefix makes the name visible across user sessions, so instances in
            // different sessions also block each other.
            using (Mutex mutex = new Mutex(false, "Global\\" + appGuid))
            {
                // A zero timeout tests ownership without blocking.
                if (!mutex.WaitOne(0, false))
                {
                    return;
                }

                GC.Collect();

                Application.Run(new MainForm());
            }
        }
    }
}
