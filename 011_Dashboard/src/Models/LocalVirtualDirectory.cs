/*
 * Models a virtual directory by its path, which starts as an empty string.
 */
namespace Dashboard.Models
{
    public class LocalVirtualDirectory
    {
        public string Path = string.Empty;
    }
}
