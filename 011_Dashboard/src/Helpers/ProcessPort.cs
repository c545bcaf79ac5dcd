namespace Dashboard.Helpers
{
    /// <summary>
    /// One netstat row: the process listening or connected on a local port.
    /// </summary>
    public class ProcessPort
    {
        public ProcessPort(string name, int pid, string protocol, int port)
        {
            ProcessName = name;
            ProcessId = pid;
            Protocol = protocol;
            PortNumber = port;
        }

        public string ProcessName { get; }
        public int ProcessId { get; }
        public string Protocol { get; }
        public int PortNumber { get; }
    }
}
