/*
 * Holds a process's exit code and its standard output and error text.
 */
namespace AndroidADBHelper
{
    public class ProcessResponse
{
    public ProcessResponse()
    {
    }
    public int ExitCode { get; set; }
    public string StandardOutput { get; set; }
    public string StandardError { get; set; }
}
}
