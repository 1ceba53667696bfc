using System.Runtime.CompilerServices;
using System.Windows.Forms;
using QUADATO.Harness.Common;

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
            Error
        }

        public static void ShowText(Type type, string text)
        {
            Log.WriteLine(type.ToString(), text);

            if (IsMessageLoopRunning())
            {
                ShowBox(text);
            }
        }

        // WinForms is touched only here, so that writing the log never depends on it
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsMessageLoopRunning()
        {
            return Application.MessageLoop;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowBox(string text)
        {
            MessageBox.Show(text, ApplicationInfo.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
