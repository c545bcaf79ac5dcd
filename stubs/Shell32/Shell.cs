// Stand-in for the COM interop library "Shell32" (Windows shell automation), which no package
// registry serves. Only the members the dashboard calls: a folder's items and their details
// (column 0 the name, column 156 the product version), read from the file system.
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Shell32
{
    public class Shell
    {
        public Folder NameSpace(object dir)
        {
            return new Folder(dir.ToString());
        }
    }

    public class Folder
    {
        private readonly string _path;

        public Folder(string path)
        {
            _path = path;
        }

        public FolderItems Items()
        {
            return new FolderItems(Directory.EnumerateFileSystemEntries(_path).Select(p => new FolderItem2(p)).ToList());
        }

        public string GetDetailsOf(object item, int column)
        {
            var path = ((FolderItem2)item).Path;
            switch (column)
            {
                case 0:
                    return System.IO.Path.GetFileName(path);
                case 156:
                    return File.Exists(path) ? FileVersionInfo.GetVersionInfo(path).ProductVersion ?? "" : "";
                default:
                    return "";
            }
        }
    }

    public class FolderItems : IEnumerable
    {
        private readonly IEnumerable _items;

        internal FolderItems(IEnumerable items)
        {
            _items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class FolderItem2
    {
        internal FolderItem2(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
