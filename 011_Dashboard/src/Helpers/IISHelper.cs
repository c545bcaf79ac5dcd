/*
 * Detects IIS through the registry and the W3SVC service, reads its sites through
 * Microsoft.Web.Administration, manages application pools and web applications, and installs or
 * removes IIS Windows features by running dism.exe. ConfigureIIS walks the IISRoles table and
 * checks each feature's marker value under InetStp\Components. It runs dism only where a marker is
 * missing (to enable) or present (to disable). It records failed enables in the static failures
 * list, which GetIISRolesFailures hands out and PostIISConfigurationError turns into a user-facing
 * message. WebSiteNames lazily caches a snapshot built by LoadWebSiteNames. The app pool methods
 * each open their own ServerManager, pick the first pool whose name matches exactly, and log
 * exceptions rather than pass them to the caller.
 */
using Dashboard.Models;
using Microsoft.Win32;
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Diagnostics;
using System.IO;

namespace Dashboard.Helpers
{
    /// <summary>
    /// Every member is static, so the cached site list, the current role name and the failure list
    /// are shared by all callers in the process, and only the site cache is guarded by a lock.
    /// </summary>
    public class IISHelper
    {
        public const string IISRoleSuccess = "Success";
        public const string IISRoleFailure = "Failure";

        /// <summary>
        /// Guards only the lazy load of _wsNames; nothing else in the class takes this lock.
        /// </summary>
        private static object _locker = new object();

        /// <summary>
        /// Returns true only when the InetStp key exists and its MajorVersion is 7 or more, so 10
        /// gives true and 6 gives false. A missing MajorVersion unboxes null to int and throws, and
        /// any exception gives false rather than propagating.
        /// </summary>
        public static bool IsIISInstalled()
        {
            try
            {
                using (RegistryKey iis = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp"))
                {
                    if (iis != null)
                    {
                        int majorIISversion = (int)(iis.GetValue("MajorVersion"));
                        return majorIISversion >= 7 ? true : false;
                    }
                    else
                        return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Null means the site list has not been loaded yet; once set, it is never reloaded for the
        /// life of the process.
        /// </summary>
        private static List<LocalSite> _wsNames;
        /// <summary>
        /// Uses double-checked locking so only one thread runs LoadWebSiteNames. Each read returns
        /// a new list, so callers can add or remove entries without touching the cache, though the
        /// LocalSite objects inside are the same instances.
        /// </summary>
        public static List<LocalSite> WebSiteNames
        {
            get
            {
                // This first check skips the lock once the cache is filled, and the repeated check
                // inside the lock stops a second waiting thread from loading again.
                if (_wsNames == null)
                {
                    lock (_locker)
                        if (_wsNames == null)
                        {
                            try
                            {
                                // LoadWebSiteNames references ServerManager, so a missing
                                // Microsoft.Web.Administration assembly surfaces as
                                // FileNotFoundException at this call rather than inside that
                                // method's own try block.
                                _wsNames = LoadWebSiteNames();
                            }
                            catch (FileNotFoundException)
                            {
                                LogHelper.log("LoadWebSiteNames", "Unable to detect IIS web site names. Microsoft.Web.Administration not installed due to no IIS detected.");
                                // Caches an empty list in this case, so later reads do not retry
                                // the load.
                                _wsNames = new List<LocalSite>();
                                return _wsNames;
                            }
                            catch (Exception exception)
                            {
                                LogHelper.log("LoadWebSiteNames", "Unable to detect IIS web site names. " + exception.Message);
                                // Unlike the case above, nothing is cached here, so the next read
                                // of WebSiteNames tries the load again.
                                return new List<LocalSite>();
                            }
                        }
                }

                // Copy handed out so the cached list itself stays unchanged.
                return new List<LocalSite>(_wsNames);
            }
        }

        /// <summary>
        /// Returns an empty list unless IIS is installed and W3SVC is running. Otherwise it maps
        /// each Site to a LocalSite holding its name, its application paths with their virtual
        /// directory paths, and the ports of its bindings. An exception part way through is logged
        /// and the sites gathered so far are returned, and WebSiteNames caches that partial list.
        /// </summary>
        private static List<LocalSite> LoadWebSiteNames()
        {
            if (!IsIISInstalled() || !IsIISRuning())
                return new List<LocalSite>();

            List<LocalSite> wsNames = new List<LocalSite>();
            try
            {
                var mgr = new ServerManager();
                var sites = mgr.Sites;
                if (sites == null)
                    return new List<LocalSite>();

                foreach (Site obj in sites)
                {
                    LocalSite wsName = new LocalSite();
                    wsName.Name = obj.Name;

                    foreach (Application app in obj.Applications)
                    {
                        LocalApplications localApp = new LocalApplications();
                        localApp.Path = app.Path;
                        foreach (VirtualDirectory vd in app.VirtualDirectories)
                        {
                            LocalVirtualDirectory localVDirectory = new LocalVirtualDirectory();
                            localVDirectory.Path = vd.Path;
                            localApp.VirtualDirectories.Add(localVDirectory);
                        }
                        wsName.Applications.Add(localApp);
                    }

                    // Bindings whose EndPoint is null are dropped, and only the port of the rest
                    // is copied, so two bindings on the same port give two entries with equal
                    // ports.
                    foreach (Binding bind in obj.Bindings)
                    {
                        LocalBinding localbind = new LocalBinding();
                        if(bind.EndPoint != null)
                        {
                            localbind.EndPoint.Port = bind.EndPoint.Port;
                            wsName.Bindings.Add(localbind);
                        }
                    }

                    wsNames.Add(wsName);
                }
            }
            catch (Exception exception)
            {
                LogHelper.log("LoadWebSiteNames", "Unable to detect IIS web site names. Exception " + exception.Message);
            }
            return wsNames;
        }

        // Determine if IIS Express is installed.
        public static bool IsIISExpressInstalled()
        {
            bool blInstalled = false;
            try
            {
                // Only the existence of the IISExpress key is tested; no value under it is read.
                using (var eroot = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\IISExpress"))
                {
                    if (eroot != null)
                    {
                        blInstalled = true;
                    }
                }
            }
            catch
            {
                blInstalled = false;
            }

            return blInstalled;
        }

        /// <summary>
        /// Only the Running status counts, so StartPending, Stopped or Paused all give false. A
        /// service name not present on the machine throws, which is logged and also gives false.
        /// </summary>
        public static bool IsIISRuning()
        {
            try
            {
                var serviceController = new ServiceController("W3SVC");

                if (serviceController.Status.Equals(ServiceControllerStatus.Running))
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                LogHelper.log("IIS error: {0}", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Reads W3SVC under InetStp\Components as a gate; when it is absent (null becomes 0) or
        /// zero, the result is 0.0. Otherwise it reads MajorVersion and MinorVersion. If
        /// MinorVersion is missing, .Value throws after maj is already set, so the exception is
        /// logged and a major of 10 yields Version 10.0.
        /// </summary>
        public static Version GetIISVersion()
        {
            int maj = 0;
            int min = 0;

            try
            {
                int portable = RegistryHelper.GetRegDWord(@"Software\Microsoft\InetStp\Components", "W3SVC") ?? 0;

                {
                    if (portable != 0)
                    {
                        maj = RegistryHelper.GetRegDWord(@"Software\Microsoft\InetStp", "MajorVersion").Value;
                        min = RegistryHelper.GetRegDWord(@"Software\Microsoft\InetStp", "MinorVersion").Value;
                    }
                }
            }
            catch (Exception Ex)
            {
                LogHelper.log("GetIISVersion", " Unable to retrieve IIS version from registry: " + Ex.Message);
            }
            return new Version(maj, min);
        }

        // IIS Windows roles dictionary follows...
        public static readonly Dictionary<int, string> IISRoles =
        new Dictionary<int, String>
        {
            { 0, "IIS-WebServerRole"},
            { 1, "IIS-WebServer"},
            { 2, "IIS-StaticContent"},

            { 5, "IIS-HttpErrors"},
            { 6, "IIS-HttpRedirect"},
            { 7, "IIS-NetFxExtensibility"},
            { 8, "IIS-CGI"},
            { 9, "IIS-ISAPIExtensions"},
            { 10, "IIS-ISAPIFilter"},
            { 11, "IIS-ASP"},
            { 12, "IIS-ASPNET"},

            { 14, "IIS-ServerSideIncludes"},
            { 15, "IIS-HttpLogging"},
            { 16, "IIS-LoggingLibraries"},
            { 17, "IIS-RequestMonitor"},
            { 18, "IIS-HttpTracing"},
            { 19, "IIS-CustomLogging"},
            { 20, "IIS-BasicAuthentication"},
            { 21, "IIS-URLAuthorization"},
            { 22, "IIS-RequestFiltering"},
            { 23, "IIS-IPSecurity"},
            { 24, "IIS-HttpCompressionStatic"},
            { 25, "IIS-HttpCompressionDynamic"},
            { 26, "IIS-ManagementConsole"},
            { 27, "IIS-ManagementScriptingTools"},
            { 28, "IIS-ManagementService"},
            { 29, "IIS-Metabase"},

            { 31, "IIS-WMICompatibility"},
            { 32, "IIS-LegacyScripts"},
            { 33, "IIS-LegacySnapIn"},
            { 34, "WAS-ProcessModel"},
            { 35, "WAS-NetFxEnvironment"},
            { 36, "WAS-ConfigurationAPI"},

            { 37, "IIS-WebDAV"},

            { 38, "IIS-WebSockets"},

            { 39, "IIS-IIS6ManagementCompatibility"},

            { 40, "IIS-ASPNET45" }
        };

        /// <summary>
        /// Holds the feature name ConfigureIIS is working on, so the outer catch there can say
        /// which role was being handled when the exception was thrown.
        /// </summary>
        public static string frole = "IISRoleFailure";

        /// <summary>
        /// Returns the list object itself, not a copy. ConfigureIIS replaces the field with a new
        /// list at the start of each run, so a reference taken before a run does not see that run's
        /// failures.
        /// </summary>
        public static List<string> GetIISRolesFailures()
        {
            int cnt = failures.Count;
            return failures;
        }

        /// <summary>
        /// Filled by ConfigureIIS with the names of features dism failed to enable, plus a longer
        /// entry when the IPSecurity site lookup fails.
        /// </summary>
        static List<string> failures = new List<string>();

        /// <summary>
        /// Builds the pattern "*:port:" and matches any binding whose BindingInformation contains
        /// it, that is, all-addresses bindings on that port with any host name. "80" matches
        /// "*:80:" but not "*:8080:", and not a binding to one specific IP address. SelectMany
        /// yields a site once per matching binding, so only the first site found is returned. The
        /// result is null when nothing matches or an exception occurs.
        /// </summary>
        public static string WebAdminGetSiteOnPort(string checkport)
        {
            try
            {
                string port = string.Format("*:{0}:", checkport);
                using (ServerManager _servermanager = new ServerManager())
                {
                    var bindings = _servermanager.Sites.
                        SelectMany(
                        site => site.Bindings.Where(p => p.BindingInformation.Contains(port)),
                        (site, a) => site);

                    if (bindings.Count() > 0)
                    {
                        LogHelper.log("WebAdminGetSiteOnPort: ", string.Format("Found Web site \"{0}\" bound to port 80", bindings.ElementAt(0).Name));
                        return bindings.ElementAt(0).Name;
                    }

                    return null;
                }
            }
            catch (Exception Ex)
            {
                LogHelper.log("WebAdminGetSiteOnPort: ", Ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Name matching uses string.Equals, so it is case-sensitive. Start is called only when the
        /// pool is neither Started nor Starting, so calling this on a running pool does nothing
        /// beyond the log lines.
        /// </summary>
        public static void WebAdminStartAppPool(string applicationName)
        {
            try
            {
                using (ServerManager _servermanager = new ServerManager())
                {
                    LogHelper.log("WebAdminStartAppPool: ", "Get ServerManager for app pool " + applicationName);
                    if (_servermanager.ApplicationPools.Count() == 0)
                    {
                        LogHelper.log("WebAdminStartAppPool", "There are no application pools");
                        return;
                    }
                    var applicationPool = _servermanager.ApplicationPools.Where(ap => ap.Name.Equals(applicationName)).Select(pool => pool);
                    if (applicationPool.Count() == 0)
                    {
                        LogHelper.log("WebAdminStartAppPool", "The search of the application pools didn't find " + applicationName);
                        return;
                    }
                    ApplicationPool AppPool = applicationPool.ElementAt(0); //We should only have one apppool that matches

                    if (AppPool.State != ObjectState.Started && AppPool.State != ObjectState.Starting)
                    {
                        ObjectState state = AppPool.Start();
                        LogHelper.log("WebAdminStartAppPool: ", string.Format("Starting Apppool {0} succeeded. Status is {1}.", applicationName, state.ToString()));;
                    }
                }
            }
            catch (Exception Ex)
            {
                LogHelper.log("WebAdminStartAppPool: ", "Caught exception " + Ex.Message);
            }
        }

        public static void WebAdminSetApppoolIdentity(string applicationName, string domain = " ", string username = " ", string password = " ")
        {
            try
            {
                ServiceController w3svc = new ServiceController("W3SVC");
                // Stop and its three-minute wait sit outside the inner try, so if either throws,
                // the outer catch handles it and the finally block that restarts W3SVC is not
                // reached.
                w3svc.Stop();
                w3svc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 3, 0));

                // The finally block restarts W3SVC even when this block returns early or throws.
                // An early return, though, also skips the pool restart that follows it.
                try
                {
                LogHelper.log("WebAdminSetApppoolIdentity: ", " setting apppool identity for " + applicationName + " to " + domain + "\\" + username);
                using (ServerManager _servermanager = new ServerManager())
                {
                    if (_servermanager.ApplicationPools.Count() == 0)
                    {
                        LogHelper.log("WebAdminSetApppoolIdentity", "There are no web sites to bind against");
                        return;
                    }

                    var applicationPool = _servermanager.ApplicationPools.Where(ap => ap.Name.Equals(applicationName)).Select(pool => pool);
                    if (applicationPool.Count() == 0)
                    {
                        LogHelper.log("WebAdminSetApppoolIdentity", "The search of the application pools didn't find " + applicationName);
                        return;
                    }

                    ApplicationPool AppPool = applicationPool.ElementAt(0); //We should only have one app pool that matches

                    // A running pool is stopped before its ProcessModel is changed. A pool that is
                    // already stopped is left stopped and only started again further down.
                    if (AppPool.State == ObjectState.Started)
                    {
                        LogHelper.log("WebAdminSetApppoolIdentity", "app pool was running so stop it");
                        AppPool.Stop();
                    }

                    if (username != " ")
                    {
                        LogHelper.log("WebAdminSetApppoolIdentity", "Set identity type");
                        AppPool.ProcessModel.IdentityType = ProcessModelIdentityType.SpecificUser;
                        LogHelper.log("WebAdminSetApppoolIdentity", "Set domain\\username");
                        AppPool.ProcessModel.UserName = domain + "\\" + username;
                        LogHelper.log("WebAdminSetApppoolIdentity", "Set password");
                        AppPool.ProcessModel.Password = password;
                    }
                    else
                    {
                        LogHelper.log("WebAdminSetApppoolIdentity", "Set identity type");
                        AppPool.ProcessModel.IdentityType = ProcessModelIdentityType.LocalSystem;
                    }
                    LogHelper.log("WebAdminSetApppoolIdentity", "Commit changes");
                    // Writes the new identity to configuration while W3SVC is still stopped. The
                    // restart in the finally block follows.
                    _servermanager.CommitChanges();
                }
                }
                finally
                {
                    w3svc.Start();
                    w3svc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 3, 0));
                }

                // A new ServerManager is opened after W3SVC is back, and the pool is looked up
                // again rather than reusing the object from the block above.
                using (ServerManager _servermanager = new ServerManager())
                {
                    if (_servermanager.ApplicationPools.Count() == 0)
                    {
                        LogHelper.log("WebAdminSetApppoolIdentity", "There are no web sites to bind against");
                        return;
                    }

                    var applicationPool = _servermanager.ApplicationPools.Where(ap => ap.Name.Equals(applicationName)).Select(pool => pool);
                    if (applicationPool.Count() == 0)
                    {
                        LogHelper.log("WebAdminSetApppoolIdentity", "The search of the application pools didn't find " + applicationName);
                        return;
                    }

                    ApplicationPool AppPool = applicationPool.ElementAt(0); //We should only have one app pool that matches

                    // Nothing more to do if the service restart already brought the pool up.
                    if (AppPool.State == ObjectState.Started)
                    {
                        LogHelper.log("WebAdminSetApppoolIdentity", "The application pool is started");
                        return;
                    }

                    // Up to three Start attempts. After a failed first or second attempt the
                    // thread sleeps 9000 ms. A third failure is rethrown to the outer catch, so
                    // the worst case is fail, 9 s, fail, 9 s, fail, about 18 s of waiting.
                    for (int i = 0; i < 3; i++)
                    {
                        try
                        {
                            LogHelper.log("WebAdminSetApppoolIdentity", "Sleep for 9 secs for the pool to settle");
                            LogHelper.log("WebAdminSetApppoolIdentity", "Start the app pool");
                            AppPool.Start();
                            break;
                        }
                        catch
                        {
                            LogHelper.log("WebAdminSetApppoolIdentity", "try failed");
                            if (i == 2)
                                throw;
                            else
                                System.Threading.Thread.Sleep(9000);
                        }
                    }
                    LogHelper.log("WebAdminRecycleAppPool", "Result set identity to localsystem or " + domain + "/" + username + " with a sectret password");
                }
            }
            catch (Exception Ex)
            {
                LogHelper.log("WebAdminSetApppoolIdentity: ", "Failed with an exception setting identity " + Ex.Message);
                return;
            }
        }

        /// <summary>
        /// Makes sure the pool is running by calling WebAdminStartAppPool, which opens its own
        /// ServerManager, then calls Recycle on the pool object from this method's manager. The log
        /// marks the result as Started when Recycle returns Started or Starting, and as Failed
        /// otherwise.
        /// </summary>
        public static void WebAdminRecycleAppPool(string applicationName)
        {
            try
            {
                using (ServerManager _servermanager = new ServerManager())
                {
                    LogHelper.log("WebAdminRecycleAppPool: ", "Got a ServerManager for " + applicationName);

                    if (_servermanager.ApplicationPools.Count() == 0)
                    {
                        LogHelper.log("WebAdminRecycleAppPool", "There are no web sites to bind against");
                        return;
                    }

                    var applicationPool = _servermanager.ApplicationPools.Where(ap => ap.Name.Equals(applicationName)).Select(pool => pool);
                    if (applicationPool.Count() == 0)
                    {
                        LogHelper.log("WebAdminRecycleAppPool", "The search of the application pools didn't find " + applicationName);
                        return;
                    }

                    ApplicationPool AppPool = applicationPool.ElementAt(0); //We should only have one app pool that matches

                    WebAdminStartAppPool(applicationName);
                    ObjectState state = AppPool.Recycle();
                    LogHelper.log("WebAdminRecycleAppPool", string.Format("Recylcing Apppool {0} {2}. Status is {1}.",
                        applicationName, state.ToString(), (state == ObjectState.Started || state == ObjectState.Starting) ? "Started" : "Failed"));
                }
            }
            catch (Exception Ex)
            {
                LogHelper.log("WebAdminRecycleAppPool", "Exception " + Ex.Message);
                return;
            }
        }


        /// <summary>
        /// Returns true when both names are empty, when the site has no application at "/" +
        /// applicationName, or after a full removal. It returns false when anything throws. The IIS
        /// configuration change is committed before any files are deleted, so a later deletion
        /// error returns false even though the application is already gone from IIS.
        /// </summary>
        public static bool WebAdminRemoveWebApplication(string applicationName, string siteName)
        {
            LogHelper.log("WebAdminRemoveWebApplication: ", "Removing the web application named " + applicationName + " on Website named " + siteName);
            var serverManager = new ServerManager();

            LogHelper.log("CleanupWebArtifacts: ", "Get ServerManager for app pool " + applicationName + " and website " + siteName);
            try
            {
                if (string.IsNullOrEmpty(siteName) && string.IsNullOrEmpty(applicationName))
                {
                    return true;
                }
                // The path comparison is ordinal and case-sensitive: applicationName "api" matches
                // only the path "/api", not "/API" or a nested "/x/api".
                var application = serverManager.Sites[siteName].Applications.
                    Where(thisApp => thisApp.Path.Equals("/" + applicationName)).Select(app => app);
                if (application.Count() == 0)
                {
                    LogHelper.log("WebAdminRemoveWebApplication", "The search of the application didn't find " + applicationName);
                    return true;
                }

                var currentApplication = application.ElementAt(0);
                if (currentApplication != null)
                {
                    // The folder to delete is taken from the application's root virtual directory,
                    // and it must be read before the application is removed from the site.
                    string volFolder = currentApplication.VirtualDirectories["/"].PhysicalPath;
                    LogHelper.log("WebAdminRemoveWebApplication", "Removing web application");

                    //Remove the website named applicationName
                    serverManager.Sites[siteName].Applications.Remove(currentApplication);
                    serverManager.CommitChanges();

                    // Each subfolder is emptied and removed through deleteAllFiles, which logs its
                    // own errors. The recursive Directory.Delete then removes the rest, and an
                    // exception from it reaches the catch below.
                    DirectoryInfo dir = new DirectoryInfo(volFolder);
                    DirectoryInfo[] subs = dir.GetDirectories();
                    foreach (DirectoryInfo sub in subs)
                    {
                        deleteAllFiles(sub);
                    }

                    Directory.Delete(volFolder, true);
                }
                else
                {
                    LogHelper.log("WebAdminRemoveWebApplication", "No app to delete");
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("WebAdminRemoveWebApplication: ", "Error removing Web Artifacts. " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes each file on its own, logging and skipping any that fail, and removes each
        /// subdirectory recursively. It then deletes webDir itself non-recursively, which throws if
        /// anything is left. Every exception is logged and none reaches the caller, so the caller
        /// cannot tell whether the folder is gone.
        /// </summary>
        public static void deleteAllFiles(DirectoryInfo webDir)
        {
            try
            {
                LogHelper.log("Delete directory ", webDir.FullName);
                FileInfo[] files = webDir.GetFiles();
                foreach (FileInfo file in files)
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.log("deleteDirectory : Delete File exception ", ex.ToString());
                    }
                }

                DirectoryInfo[] subDirs = webDir.GetDirectories();
                foreach (DirectoryInfo subDir in subDirs)
                {
                    try
                    {
                        subDir.Delete(true);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.log("deleteDirectory : Delete Sub Directory", ex.ToString());
                    }
                }
                webDir.Delete();
            }
            catch (Exception ex)
            {
                LogHelper.log("directory", ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors WebAdminStartAppPool: the same exact-name lookup, with Stop called only when the
        /// pool is neither Stopped nor Stopping.
        /// </summary>
        public static void WebAdminStopAppPool(string applicationName)
        {
            try
            {
                using (ServerManager _servermanager = new ServerManager())
                {
                    LogHelper.log("WebAdminStopAppPool: ", "Get ServerManager for app pool " + applicationName);
                    if (_servermanager.ApplicationPools.Count() == 0)
                    {
                        LogHelper.log("WebAdminStopAppPool", "There are no application pools");
                        return;
                    }
                    var applicationPool = _servermanager.ApplicationPools.Where(ap => ap.Name.Equals(applicationName)).Select(pool => pool);
                    if (applicationPool.Count() == 0)
                    {
                        LogHelper.log("WebAdminStartAppPool", "The search of the application pools didn't find " + applicationName);
                        return;
                    }

                    ApplicationPool AppPool = applicationPool.ElementAt(0); //We should only have one app pool that matches

                    if (AppPool.State != ObjectState.Stopped && AppPool.State != ObjectState.Stopping)
                    {
                        ObjectState state = AppPool.Stop();
                        LogHelper.log("WebAdminStopAppPool: ", string.Format("Stopping Apppool {0} succeeded. Status is {1}.", applicationName, state.ToString())); ;
                    }
                }
            }
            catch (Exception Ex)
            {
                LogHelper.log("WebAdminStopAppPool: ", "Caught exception " + Ex.Message);
                return;
            }
        }


        /// <summary>
        /// Resets failures, picks dism.exe, then handles each IISRoles entry in turn. IIS-WebDAV
        /// and IIS-IIS6ManagementCompatibility are disabled when their marker exists. Every other
        /// feature is enabled with dism when its marker is missing. IIS-IPSecurity also gets
        /// dynamic IP restrictions on the site bound to port 80 or 443. The result is true only
        /// when the loop finishes without an exception and no failure was recorded.
        /// </summary>
        public static bool ConfigureIIS()
        {
            failures = new List<string>();
            string fixedSystemFolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            string systemRoot = fixedSystemFolder + @"\System32";
            object regResult = "";

            LogHelper.log("configureIIS:  ", "setting IIS_Roles");
            // A 32-bit process on 64-bit Windows is redirected from System32, and Sysnative is the
            // alias that reaches the real 64-bit dism.exe. When that path exists, it is used
            // instead.
            if (File.Exists(@"C:\Windows\Sysnative\dism.exe"))
            {
                systemRoot = fixedSystemFolder + @"\Sysnative";
            }
            LogHelper.log("configureIIS: ", " Using this dism " + systemRoot);
            String dismpath = Path.Combine(systemRoot, "dism.exe");

            LogHelper.log("configureIIS: ", " Using this dism " + systemRoot + ", " + dismpath);

            try
            {
                foreach (KeyValuePair<int, string> kvp in IISRoles)
                {
                    LogHelper.log("ConfigureIIS: ", "Working on: " + kvp.Value);
                    // Set before any work on the feature so the outer catch can name it.
                    frole = kvp.Value;

                    // Maps the feature name to its value name under InetStp\Components.
                    // "IIS-HttpErrors" becomes "HttpErrors", "WAS-ProcessModel" becomes
                    // "ProcessModel", "IIS-URLAuthorization" becomes "Authorization" and
                    // "IIS-WebServer" becomes "W3SVC". "IIS-WebServerRole" is turned back into its
                    // full name and then used as a flag to read PathWWWRoot under InetStp instead.
                    string reg_value = kvp.Value.Replace("IIS-", "");
                    reg_value = reg_value.Replace("WAS-", "");

                    if (reg_value == "WebServerRole")
                        reg_value = "IIS-WebServerRole";
                    
                    if (reg_value == "WebServer")
                        reg_value = "W3SVC";

                    if (reg_value == "DirectoryBrowsing")
                        reg_value = "DirectoryBrowse";

                    if (reg_value == "URLAuthorization")
                        reg_value = "Authorization";

                    if (reg_value == "ManagementService")
                        reg_value = "AdminService";

                    if (reg_value == "ServerSideIncludes")
                        reg_value = "ServerSideInclude";

                    if (reg_value == "ConfigurationAPI")
                        reg_value = "WASConfigurationAPI";
                    // Registry.GetValue returns null when the key itself is missing and the
                    // "NOTFOUND" default when the key exists but the value does not, so later
                    // checks treat both as absent.
                    if (reg_value == "IIS-WebServerRole")
                        regResult = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\InetStp", "PathWWWRoot", "NOTFOUND");
                    else
                        regResult = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\InetStp\Components", reg_value, "NOTFOUND");

                    // WebSockets is skipped entirely only when MajorVersion reads back as an int
                    // below 8. If the value is missing it comes back as the string "NOTFOUND", the
                    // type check fails, and the feature is processed as usual.
                    if (kvp.Value.Equals("IIS-WebSockets"))
                    {
                        object iis_major = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\InetStp", "MajorVersion", "NOTFOUND");
                        if (iis_major.GetType() == typeof(int) && Convert.ToInt32(iis_major) < 8)
                            continue;
                    }

                    // These two features are removed rather than installed. The dism exit code is
                    // only logged, so a failed disable never adds to failures and never changes
                    // the return value.
                    if (kvp.Value.Equals("IIS-WebDAV") ||
                        kvp.Value.Equals("IIS-IIS6ManagementCompatibility"))
                    {
                        if (!object.Equals(regResult, "NOTFOUND") && !object.Equals(regResult, null))
                        {
                            // /online targets the running Windows image, /Quiet suppresses prompts
                            // and /NoRestart keeps dism from rebooting. The process is started
                            // hidden with both output streams redirected so their text can go into
                            // the log.
                            ProcessStartInfo _startInfo = new ProcessStartInfo(dismpath, @"/online /Disable-Feature /featurename:" + kvp.Value + " /Quiet /NoRestart");
                            _startInfo.CreateNoWindow = true;
                            _startInfo.RedirectStandardOutput = true;
                            _startInfo.RedirectStandardError = true;
                            _startInfo.UseShellExecute = false;
                            _startInfo.Verb = "runas";

                            Process process = Process.Start(_startInfo);
                            process.WaitForExit();
                            string exitcode = process.ExitCode.ToString();
                            int exitstatus = process.ExitCode;
                            string ouput = process.StandardOutput.ReadToEnd().Trim();
                            string error = process.StandardError.ReadToEnd().Trim();
                            process.Close();
                            LogHelper.log("ConfigureIIS: ", "Update: Disable " + kvp.Value + ":" + reg_value + " , exit code:" + exitcode + ", Output:" + ouput + ", Error:" + error);

                        }
                    }
                    else
                    {
                        // Enables the feature only when its marker is absent; /all also enables
                        // any parent features it depends on.
                        if (object.Equals(regResult, "NOTFOUND") || object.Equals(regResult, null))
                        {
                            ProcessStartInfo _startInfo = new ProcessStartInfo(dismpath, @"/online /enable-feature /all /featurename:" + kvp.Value + " /Quiet /NoRestart")
                            {
                                CreateNoWindow = true,
                                RedirectStandardOutput = true,
                                RedirectStandardError = true,
                                UseShellExecute = false,
                                Verb = "runas"
                            }; ;

                            Process process = Process.Start(_startInfo);
                            process.WaitForExit();
                            string exitcode = process.ExitCode.ToString(); ;
                            int exitstatus = process.ExitCode;
                            string ouput = process.StandardOutput.ReadToEnd().Trim();
                            string error = process.StandardError.ReadToEnd().Trim();
                            process.Close();
                            LogHelper.log("ConfigureIIS: ", "Update:" + kvp.Value + ":" + reg_value + " , exit code:" + exitcode + ", Output:" + ouput + ", Error:" + error);

                            // Any exit code other than 0 or 3010 records the feature name, which
                            // later makes the method return false and appears in the
                            // PostIISConfigurationError message.
                            switch (exitstatus)
                            {
                                case 0: // success
                                    break; 
                                case 3010: // success with a required reboot
                                    break;
                                default: // error
                                    LogHelper.log("configureIIS:  ", "Failed to set " + kvp.Value);
                                    failures.Add(kvp.Value);
                                    break;
                            }
                        }

                        // Runs every time IPSecurity comes up in the loop, whether or not dism was
                        // just run for it, so an existing installation also gets these settings
                        // applied again.
                        if (kvp.Value.Equals("IIS-IPSecurity"))
                        {
                            // Set some Dynamic IP Address Restrictions to prevent DDoS.
                            try
                            {
                                // Get the current iis victor website name
                                string site = WebAdminGetSiteOnPort("80");
                                if (string.IsNullOrWhiteSpace(site))
                                    site = WebAdminGetSiteOnPort("443");
                                if (string.IsNullOrWhiteSpace(site))
                                {
                                    LogHelper.log("configureIIS: ", "Failed to determine website for IPSecurity role");
                                    failures.Add(kvp.Value + " could not determine website On port 80 or 443");
                                    // The lookup failure is recorded, and continue moves on to the
                                    // next feature without touching configuration.
                                    continue;
                                }

                                LogHelper.log("ConfigureIIS: ", "  Set Dynamic IP restrictions for website " + site);
                                using (ServerManager serverManager = new ServerManager())
                                {
                                    Configuration config = serverManager.GetApplicationHostConfiguration();
                                    // Passing the site name scopes the dynamicIpSecurity section
                                    // to that site in applicationHost.config. Requests are denied
                                    // by rate, with maxRequests 200 and
                                    // requestIntervalInMilliseconds 200, while denying by
                                    // concurrent requests is turned off.
                                    ConfigurationSection dynamicIpSecuritySection = config.GetSection("system.webServer/security/dynamicIpSecurity", site);
                                    ConfigurationElement denyByRequestRateElement = dynamicIpSecuritySection.GetChildElement("denyByRequestRate");
                                    denyByRequestRateElement.SetAttributeValue("enabled", "true");
                                    denyByRequestRateElement.SetAttributeValue("maxRequests", 200);
                                    denyByRequestRateElement.SetAttributeValue("requestIntervalInMilliseconds", 200);
                                    ConfigurationElement denyByConcurrentRequestsRateElement = dynamicIpSecuritySection.GetChildElement("denyByConcurrentRequests");
                                    denyByConcurrentRequestsRateElement.SetAttributeValue("enabled", "false");

                                    serverManager.CommitChanges();
                                    LogHelper.log("ConfigureIIS: ", "  Set Dynamic IP restrictions successfully CommitChanges");
                                }
                            }
                            catch (Exception Ex)
                            {
                                // Errors while applying these settings are only logged; they do
                                // not add to failures, so the method can still return true.
                                LogHelper.log("ConfigureIIS: ", " Unable to set Dynamic IP restrictions. Exception: " + Ex.Message);
                            }
                        }
                    }
                }

                string regIIS = (string)(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\InetStp", "PathWWWRoot", "NOTFOUND"));
                LogHelper.log("configureIIS:  ", "Set IISLOCATION to " + regIIS);
            }
            catch (Exception Ex)
            {
                // An exception ends the whole loop, so later features are not processed. It
                // returns false even if failures is empty, and entries added before the exception
                // stay in the list.
                LogHelper.log("Exception: {0}", "setting IIS role " + frole + " returned " + Ex);
                return false;
            }

            // False whenever any feature failed to enable or the IPSecurity site lookup failed.
            return failures.Count == 0;
        }

        /// <summary>
        /// Always assigns errorMsg. An empty list gives a generic message. Otherwise each entry is
        /// followed by CRLF and a space, so ["IIS-CGI", "IIS-ASP"] becomes "IIS-CGI\r\n IIS-ASP\r\n
        /// ", inserted after "role(s).\r\n " in the message. The local failures count hides the
        /// static field of the same name inside this method.
        /// </summary>
        public static void PostIISConfigurationError(List<string> errList, out string errorMsg)
        {
            errorMsg = "";
            int failures = errList.Count;
            if (failures == 0)
            {
                LogHelper.log("PostIISConfigurationError: ", "An unknown error occured while configuring IIS before victorWebservice could be installed.");
                errorMsg = "An unknown error occured while configuring IIS before victorWebservice could be installed.";
                return;
            }
            StringBuilder sb = new StringBuilder("");

            for (int i = 0; i < errList.Count; i++)
            {
                string feature = errList[i];
                sb.Append(errList[i]);
                sb.Append("\r\n ");
            }
            LogHelper.log("PostIISConfigurationError: ", string.Format("IIS Configuration failed to add role(s) {0}. No further configuration effort was made.", sb.ToString()));
            LogHelper.log("PostIISConfigurationError: ", "Please resolve this conflict and re-run the dashboard.");

            errorMsg = string.Format("IIS Configuration failed to add these role(s).\r\n {0}You will need to manually add these roles to IIS in order to for Victor Web Service to function correctly.", sb.ToString());

        }
    }

}
