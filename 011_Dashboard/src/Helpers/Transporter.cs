using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Dashboard.Helpers
{
    /// <summary>
    /// A queue of work messages; digest runs each queued message's handler in turn.
    /// </summary>
    public class Transporter
    {
        public delegate bool FuncXP<T>(T message);

        public ConcurrentQueue<TransportMessage> inQ = new ConcurrentQueue<TransportMessage>();

        /// <summary>
        /// Runs the handlers of all queued messages, in order, and logs each result.
        /// </summary>
        public void digest()
        {
            TransportMessage tm;
            while (inQ.TryDequeue(out tm))
            {
                LogHelper.log("Transporter.digest", tm.Id + ": " + tm.txtMsg);
                bool done = tm.o != null && tm.o(tm);
                LogHelper.log("Transporter.digest", tm.Id + (done ? " done" : " failed"));
            }
        }
    }

    /// <summary>
    /// One piece of work for a Transporter: the handler o and its positional arguments in list.
    /// </summary>
    public class TransportMessage
    {
        public string Id;
        public string serviceName;
        public string txtMsg;
        public Transporter.FuncXP<TransportMessage> o;
        public List<string> list = new List<string>();
    }

    internal static class TransportMessageHandlers
    {
        /// <summary>
        /// Installs a Node web client as a Windows service through ServiceInstaller (NSSM). list
        /// holds: service name, NodeWatcher path, server folder, ServiceInstaller path, working
        /// folder, NSSM options as "SetName = value", then an optional service description.
        /// </summary>
        internal static bool wcNode(TransportMessage tm)
        {
            string service = tm.list[0];
            string installer = tm.list[3];
            int exitCode = ProcessHelper.RunSilentProcess(installer, string.Format("install {0} \"{1}\" \"{2}\"", service, tm.list[1], tm.list[2]));
            LogHelper.log("TransportMessageHandlers.wcNode", "install " + service + " exit code " + exitCode);
            bool success = exitCode == 0;
            success &= Set(installer, service, "AppDirectory", "\"" + tm.list[4] + "\"");
            foreach (var option in tm.list.Skip(5).Where(o => o.StartsWith("Set") && o.Contains("=")))
            {
                var parts = option.Substring(3).Split('=');
                var value = parts[1].Trim();
                success &= Set(installer, service, parts[0].Trim(), value == "yes" ? "1" : value == "no" ? "0" : value);
            }
            if (tm.list.Count > 6)
                success &= Set(installer, service, "Description", "\"" + tm.list[6] + "\"");
            return success;
        }

        private static bool Set(string installer, string service, string name, string value)
        {
            int exitCode = ProcessHelper.RunSilentProcess(installer, string.Format("set {0} {1} {2}", service, name, value));
            LogHelper.log("TransportMessageHandlers.wcNode", "set " + service + " " + name + " exit code " + exitCode);
            return exitCode == 0;
        }
    }
}
