using System.Linq;
using System.Xml.Linq;

namespace Dashboard.Helpers
{
    public static class ConfigMergeHelper
    {
        /// <summary>
        /// Carries the settings of a saved .config into the newly installed one: each appSettings
        /// entry (by key) and connection string (by name) of the source replaces or is added to the
        /// destination's; the rest of the destination stays as installed. Throws when a file is
        /// missing or not XML.
        /// </summary>
        public static void DoMerge(string sourceFile, string destFile)
        {
            var source = XDocument.Load(sourceFile);
            var dest = XDocument.Load(destFile);
            Merge(source, dest, "appSettings", "key");
            Merge(source, dest, "connectionStrings", "name");
            dest.Save(destFile);
        }

        private static void Merge(XDocument source, XDocument dest, string section, string keyAttribute)
        {
            var sourceSection = source.Root.Element(section);
            if (sourceSection == null)
                return;
            var destSection = dest.Root.Element(section);
            if (destSection == null)
                dest.Root.Add(destSection = new XElement(section));

            foreach (var entry in sourceSection.Elements("add"))
            {
                var key = (string)entry.Attribute(keyAttribute);
                var existing = destSection.Elements("add").FirstOrDefault(e => (string)e.Attribute(keyAttribute) == key);
                if (existing != null)
                    existing.ReplaceWith(new XElement(entry));
                else
                    destSection.Add(new XElement(entry));
            }
        }
    }
}
