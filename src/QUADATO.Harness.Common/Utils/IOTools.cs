using System.IO;

namespace QUADATO.Harness.Common.Utils
{
    public static class IOTools
    {
        public static string Build(string path1, string path2) => Path.Combine(path1, path2);

        public static bool Exists(string path) => File.Exists(path);

        /// <summary>The extension of <paramref name="path"/> without the leading dot ("" when there is none).</summary>
        public static string GetExtension(string path)
        {
            string extension = Path.GetExtension(path);
            return string.IsNullOrEmpty(extension) ? extension : extension.Substring(1);
        }
    }
}
