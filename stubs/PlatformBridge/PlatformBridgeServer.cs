// Stand-in for the QUADATO platform bridge server (a server that drives the P8 application): not rebuilt here.
using System.Collections.Generic;
using System.IO;

namespace QUADATO.Harness.API.PlatformBridge.Core
{
    public class PlatformBridgeServer
    {
        public static PlatformBridgeServer Instance { get; } = new PlatformBridgeServer();

        /// <summary>
        /// The platform installation that the server drives
        /// </summary>
        public string QuadatoBinPath { get; set; }

        public bool IsConnected => QuadatoBinPath != null && Directory.Exists(QuadatoBinPath);

        public Message ExecuteAction(string actionName, Dictionary<string, string> parameters)
        {
            return new Message(Result.Failed, $"The platform bridge does not know the action '{actionName}'.");
        }
    }
}
