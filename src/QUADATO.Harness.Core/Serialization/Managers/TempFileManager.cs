using System;
using System.IO;

namespace QUADATO.Harness.Core.Serialization.Managers
{
    public static class TempFileManager
    {
        /// <summary>
        /// Creates a new, empty folder with a unique name under the user's temp folder and returns its path.
        /// </summary>
        public static string CreateTempDir()
        {
            string path;
            do
            {
                path = Path.Combine(Path.GetTempPath(), "QUADATO.Harness-" + Guid.NewGuid().ToString("N"));
            }
            while (Directory.Exists(path) || File.Exists(path));

            Directory.CreateDirectory(path);
            return path;
        }
    }
}
