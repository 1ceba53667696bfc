/*
 * Holds the application's display name, used as the message box title.
 */
namespace QUADATO.Harness.Core
{
    public static class ApplicationInfo
    {
        public static string ApplicationName => "QUADATO Harness";
    }
}
