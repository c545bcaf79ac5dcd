// Stand-in for SharpAdbClient's IShellOutputReceiver and ConsoleOutputReceiver: collect the output of a
// shell command.
using System.Text;

namespace SharpAdbClient
{
    public interface IShellOutputReceiver
    {
        void AddOutput(string line);
        void Flush();
    }

    public class ConsoleOutputReceiver : IShellOutputReceiver
    {
        private readonly StringBuilder _output = new StringBuilder();

        public void AddOutput(string line)
        {
            _output.AppendLine(line);
        }

        public void Flush()
        {
        }

        public override string ToString()
        {
            return _output.ToString();
        }
    }
}
