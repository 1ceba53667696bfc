// Stand-in for the QUADATO platform bridge server (a server that drives the P8 application): not rebuilt here.
using System.Collections.Generic;

namespace QUADATO.Harness.API.PlatformBridge.Core
{
    public enum Result
    {
        Successful,
        Failed
    }

    /// <summary>
    /// The bridge server's answer to an action
    /// </summary>
    public class Message
    {
        public Message(Result result, string resultMessage = null, Dictionary<string, string> parameters = null)
        {
            Result = result;
            ResultMessage = resultMessage;
            Parameters = parameters ?? new Dictionary<string, string>();
        }

        public Result Result { get; }
        public string ResultMessage { get; }
        public Dictionary<string, string> Parameters { get; }
    }
}
