using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace QUADATO.Harness.Core.Controls
{
    /// <summary>
    /// Tells the user a message: always in the log, and in a message box when a WinForms message loop runs
    /// (an application shows the box, a test or a console run does not block).
    /// </summary>
    public static class FlexMessageBox
    {
        public enum Type
        {
            Info,
            Warning,
            Error
        }

        public static void ShowText(Type type, string text)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                            + " [" + type + "] " + text);

            try
            {
                if (IsMessageLoopRunning())
                {
                    ShowBox(type, text);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Message box could not be shown: " + e.Message);
            }
        }

        // WinForms is touched only here, so that writing the log never depends on it
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsMessageLoopRunning()
        {
            return Application.MessageLoop;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowBox(Type type, string text)
        {
            MessageBox.Show(text, ApplicationInfo.ApplicationName, MessageBoxButtons.OK, GetIcon(type));
        }

        private static MessageBoxIcon GetIcon(Type type)
        {
            switch (type)
            {
                case Type.Error: return MessageBoxIcon.Error;
                case Type.Warning: return MessageBoxIcon.Warning;
                default: return MessageBoxIcon.Information;
            }
        }
    }
}
