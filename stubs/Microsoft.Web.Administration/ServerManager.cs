// Stand-in for Microsoft.Web.Administration (IIS management), which no package registry serves.
// Only the members the dashboard's IISHelper calls. It reads and writes IIS's own
// applicationHost.config (sites, applications, virtual directories, bindings, application pools,
// configuration sections); with no IIS service to ask, an application pool's run state is kept by
// this process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3
    }

    public enum ProcessModelIdentityType
    {
        LocalSystem = 0,
        LocalService = 1,
        NetworkService = 2,
        SpecificUser = 3,
        ApplicationPoolIdentity = 4
    }

    public class ServerManager : IDisposable
    {
        private static readonly Dictionary<string, ObjectState> PoolStates = new Dictionary<string, ObjectState>(StringComparer.OrdinalIgnoreCase);
        private readonly string _path;
        private XDocument _document;

        public ServerManager()
        {
            _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "inetsrv", "config", "applicationHost.config");
        }

        private XDocument Document
        {
            get
            {
                if (_document == null)
                {
                    if (!File.Exists(_path))
                        throw new FileNotFoundException("IIS configuration not found", _path);
                    _document = XDocument.Load(_path);
                }
                return _document;
            }
        }

        private XElement Host => Document.Root.Element("system.applicationHost");

        public SiteCollection Sites => new SiteCollection((Host.Element("sites")?.Elements("site") ?? Enumerable.Empty<XElement>()).Select(e => new Site(e)));

        public IEnumerable<ApplicationPool> ApplicationPools =>
            (Host.Element("applicationPools")?.Elements("add") ?? Enumerable.Empty<XElement>()).Select(e => new ApplicationPool(e)).ToList();

        public Configuration GetApplicationHostConfiguration()
        {
            return new Configuration(Document.Root);
        }

        public void CommitChanges()
        {
            Document.Save(_path);
        }

        public void Dispose()
        {
            _document = null;
        }

        internal static ObjectState GetState(string pool)
        {
            // Pool state here lives only in this process's static table, and a pool never set
            // reads as Started, unlike IIS, where State reports the pool's real run state from the
            // service.
            lock (PoolStates)
                return PoolStates.TryGetValue(pool, out var state) ? state : ObjectState.Started;
        }

        internal static ObjectState SetState(string pool, ObjectState state)
        {
            lock (PoolStates)
                PoolStates[pool] = state;
            return state;
        }
    }

    public class SiteCollection : List<Site>
    {
        internal SiteCollection(IEnumerable<Site> sites) : base(sites)
        {
        }

        /// <summary>
        /// A name that matches no site throws InvalidOperationException in this stub, unlike the
        /// library, which gives null.
        /// </summary>
        public Site this[string name] => this.First(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public class Site
    {
        private readonly XElement _element;

        internal Site(XElement element)
        {
            _element = element;
        }

        public string Name => (string)_element.Attribute("name");

        public ApplicationCollection Applications => new ApplicationCollection(_element);

        public IEnumerable<Binding> Bindings =>
            (_element.Element("bindings")?.Elements("binding") ?? Enumerable.Empty<XElement>()).Select(e => new Binding(e)).ToList();
    }

    public class ApplicationCollection : List<Application>
    {
        internal ApplicationCollection(XElement site) : base(site.Elements("application").Select(e => new Application(e)))
        {
        }

        public new void Remove(Application application)
        {
            base.Remove(application);
            application.Element.Remove();
        }
    }

    public class Application
    {
        internal readonly XElement Element;

        internal Application(XElement element)
        {
            Element = element;
        }

        public string Path => (string)Element.Attribute("path");

        public VirtualDirectoryCollection VirtualDirectories =>
            new VirtualDirectoryCollection(Element.Elements("virtualDirectory").Select(e => new VirtualDirectory(e)));
    }

    public class VirtualDirectoryCollection : List<VirtualDirectory>
    {
        internal VirtualDirectoryCollection(IEnumerable<VirtualDirectory> directories) : base(directories)
        {
        }

        public VirtualDirectory this[string path] => this.FirstOrDefault(v => string.Equals(v.Path, path, StringComparison.OrdinalIgnoreCase));
    }

    public class VirtualDirectory
    {
        private readonly XElement _element;

        internal VirtualDirectory(XElement element)
        {
            _element = element;
        }

        public string Path => (string)_element.Attribute("path");

        /// <summary>
        /// This stub expands environment variables and gives an empty string for a missing
        /// attribute, whereas the library returns the stored value as written.
        /// </summary>
        public string PhysicalPath => Environment.ExpandEnvironmentVariables((string)_element.Attribute("physicalPath") ?? "");
    }

    /// <summary>
    /// bindingInformation is "address:port:host"; EndPoint is null for a binding without one (e.g.
    /// net.pipe).
    /// </summary>
    public class Binding
    {
        internal Binding(XElement element)
        {
            BindingInformation = (string)element.Attribute("bindingInformation") ?? "";
            var parts = BindingInformation.Split(':');
            if (parts.Length >= 2 && int.TryParse(parts[parts.Length - 2], out var port))
            {
                var address = string.Join(":", parts.Take(parts.Length - 2)).Trim('[', ']');
                EndPoint = new IPEndPoint(address == "*" || address == "" ? IPAddress.Any : IPAddress.Parse(address), port);
            }
        }

        public string BindingInformation { get; }

        public IPEndPoint EndPoint { get; }
    }

    public class ApplicationPool
    {
        private readonly XElement _element;

        internal ApplicationPool(XElement element)
        {
            _element = element;
            ProcessModel = new ApplicationPoolProcessModel(element);
        }

        public string Name => (string)_element.Attribute("name");

        public ObjectState State => ServerManager.GetState(Name);

        public ApplicationPoolProcessModel ProcessModel { get; }

        /// <summary>
        /// Start and Stop only record the new state here, while in IIS they start or stop the pool
        /// in the service.
        /// </summary>
        public ObjectState Start() => ServerManager.SetState(Name, ObjectState.Started);

        public ObjectState Stop() => ServerManager.SetState(Name, ObjectState.Stopped);

        /// <summary>
        /// Recycle here only marks the pool Started; in IIS it restarts the pool's worker
        /// processes.
        /// </summary>
        public ObjectState Recycle() => ServerManager.SetState(Name, ObjectState.Started);
    }

    public class ApplicationPoolProcessModel
    {
        private readonly XElement _pool;

        internal ApplicationPoolProcessModel(XElement pool)
        {
            _pool = pool;
        }

        private XElement Element
        {
            get
            {
                var element = _pool.Element("processModel");
                // Even a read adds an empty processModel element when absent, which CommitChanges
                // then saves; the library leaves the file unchanged on a read.
                if (element == null)
                    _pool.Add(element = new XElement("processModel"));
                return element;
            }
        }

        public ProcessModelIdentityType IdentityType
        {
            get => (ProcessModelIdentityType)Enum.Parse(typeof(ProcessModelIdentityType), (string)Element.Attribute("identityType") ?? "ApplicationPoolIdentity");
            set => Element.SetAttributeValue("identityType", value.ToString());
        }

        public string UserName
        {
            get => (string)Element.Attribute("userName");
            set => Element.SetAttributeValue("userName", value);
        }

        public string Password
        {
            get => (string)Element.Attribute("password");
            // This stub stores the password as plain text, while IIS keeps this attribute
            // encrypted in applicationHost.config.
            set => Element.SetAttributeValue("password", value);
        }
    }

    public class Configuration
    {
        private readonly XElement _root;

        internal Configuration(XElement root)
        {
            _root = root;
        }

        /// <summary>
        /// The section at sectionPath ("system.webServer/security/...") inside the location of the
        /// given site, made when absent.
        /// </summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            var location = _root.Elements("location").FirstOrDefault(l => string.Equals((string)l.Attribute("path"), locationPath, StringComparison.OrdinalIgnoreCase));
            if (location == null)
                _root.Add(location = new XElement("location", new XAttribute("path", locationPath)));
            var element = location;
            foreach (var name in sectionPath.Split('/'))
                element = ConfigurationElement.Child(element, name);
            return new ConfigurationSection(element);
        }
    }

    public class ConfigurationElement
    {
        protected readonly XElement Element;

        internal ConfigurationElement(XElement element)
        {
            Element = element;
        }

        internal static XElement Child(XElement parent, string name)
        {
            var child = parent.Element(name);
            if (child == null)
                parent.Add(child = new XElement(name));
            return child;
        }

        public ConfigurationElement GetChildElement(string elementName)
        {
            return new ConfigurationElement(Child(Element, elementName));
        }

        public void SetAttributeValue(string attributeName, object value)
        {
            Element.SetAttributeValue(attributeName, value is bool b ? (b ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    public class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(XElement element) : base(element)
        {
        }
    }
}
