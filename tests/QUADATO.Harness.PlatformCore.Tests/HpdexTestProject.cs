using System;
using System.IO;
using System.IO.Compression;

namespace QUADATO.Harness.PlatformCore.Tests
{
    /// <summary>
    /// Makes .hpdex exchange files as P8 writes them: gzip of the device document followed by the connection document.
    /// </summary>
    internal static class HpdexTestProject
    {
        public const string Devices = "project-devices.xml";
        public const string Connections = "project-connections.xml";

        public static string DataPath(string fileName)
        {
            // The data documents are read from the test output directory, so they must be copied
            // there on build.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", fileName);
        }

        /// <summary>
        /// Returns the path of a fresh .hpdex made from the given documents under Data/ (no connection document when null).
        /// </summary>
        public static string Create(string devicesFile = Devices, string connectionsFile = Connections)
        {
            // A new GUID per call keeps the files of different tests apart.
            var path = Path.Combine(Path.GetTempPath(), "hpdex-test-" + Guid.NewGuid().ToString("N") + ".hpdex");
            // The gzip stream is disposed before the file, so its trailer is written before the
            // file closes.
            using (var file = File.Create(path))
            using (var gzip = new GZipStream(file, CompressionMode.Compress))
            {
                // Order matters: the device document comes first and the connection document
                // directly after it, in one gzip stream.
                foreach (var document in new[] { devicesFile, connectionsFile })
                {
                    if (document != null)
                    {
                        var bytes = File.ReadAllBytes(DataPath(document));
                        gzip.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            return path;
        }
    }
}
