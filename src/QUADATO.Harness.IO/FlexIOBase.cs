using System;
using System.Collections.Generic;
using System.IO;

namespace QUADATO.Harness.IO
{
    /// <summary>
    /// The application's facade over the file system.
    /// </summary>
    public static class FlexIOBase
    {
        /// <summary>
        /// A null or empty path gives false without touching the file system.
        /// </summary>
        public static bool FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        public static bool DirExists(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        /// <summary>
        /// Full paths of the files directly in <paramref name="directory"/>; none when it does not exist.
        /// </summary>
        public static IEnumerable<string> GetFiles(string directory)
        {
            return DirExists(directory) ? Directory.GetFiles(directory) : new string[0];
        }

        /// <summary>
        /// Null parts count as empty, so Path.Combine never sees null; a rooted path2 replaces
        /// path1 entirely.
        /// </summary>
        public static string BuildPath(string path1, string path2)
        {
            return Path.Combine(path1 ?? string.Empty, path2 ?? string.Empty);
        }

        public static void CreateDir(string path)
        {
            Directory.CreateDirectory(path);
        }

        public static string GetTempDir()
        {
            return Path.GetTempPath();
        }

        public static void MoveFile(string source, string target, OVER_MODE mode)
        {
            // The full-path comparison keeps a move of a file onto itself, even written in another
            // case, from deleting the source first.
            if (mode == OVER_MODE.OW && File.Exists(target) && !string.Equals(Path.GetFullPath(source), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(target);
            }
            // In NO mode an existing target makes File.Move throw.
            File.Move(source, target);
        }

        /// <summary>
        /// Deletes a file if it exists. With <paramref name="ignoreErrors"/> a file that cannot be deleted (locked, no
        /// rights) is left and false returned instead of throwing; the callers delete leftover temporary files this way.
        /// </summary>
        public static bool DeleteFile(string path, bool ignoreErrors)
        {
            try
            {
                // A missing file counts as already deleted and returns true.
                if (!FileExists(path))
                {
                    return true;
                }
                File.Delete(path);
                return true;
            }
            catch (Exception) when (ignoreErrors)
            {
                return false;
            }
        }
    }
}
