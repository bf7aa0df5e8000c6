/*
 * Wraps Windows shell and window calls made through P/Invoke. FindExecutable asks the shell which
 * program opens a file and returns either that program's path or an error text. ActivateWindow
 * restores a window and then brings it to the front.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace lantavo
{
    static class LibShell
    {
        private const int SW_SHOWNORMAL = 1;

        #region déclaration WinAPi
        [DllImport("shell32.dll")]
        public static extern IntPtr ShellExecute(int hWnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("shell32.dll", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = false)]
        public static extern IntPtr FindExecutableA(string lpFile, string lpDirectory, StringBuilder lpResult);

        #endregion
        /// <summary>
        /// Passes an empty directory and a 1024-character buffer to the ANSI lookup. A result of 32
        /// or more counts as success and the buffer text is returned. A smaller result is returned
        /// as text instead of being thrown, so 2 gives "Error: (2)" and callers must check the
        /// content.
        /// </summary>
        public static string FindExecutable(string pv_strFilename)
        {
            StringBuilder lpResult = new StringBuilder(1024);
            long LR = 0;

            LR = FindExecutableA(pv_strFilename, string.Empty, lpResult).ToInt64();

            if (LR >= 32)
            {
                return lpResult.ToString();
            }
            else
                return string.Format("Error: ({0})", LR);
        }
        /// <summary>
        /// Restores the window first, blocks the calling thread for 250 ms, then asks for it to
        /// become the foreground window. The return values of both calls are ignored.
        /// </summary>
        public static void ActivateWindow(IntPtr hWnd)
        {
            ShowWindow(hWnd, SW_SHOWNORMAL);
            Thread.Sleep(250);
            SetForegroundWindow(hWnd);
        }

        private static HashSet<Process> m_Cache = new HashSet<Process>();

        public static bool runAndActivateProcess(string filename)
        {
            try
            {
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {

            }

            return true;
        }
    }

}
