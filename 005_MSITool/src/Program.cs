using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using MSITool.Helpers;


namespace MSITool
{
    /// <summary>
    /// Entry point: picks one package from the arguments, then applies each requested fix to that
    /// same file.
    /// </summary>
    class Program
    {
        private static Dictionary<string, string> argsDictionary;
        // upgrade codes for product line installers
        private static string CCC_UpgradeCode = "8C78CA95-DC4D-4572-8B7E-BD6C754E7B91";
        /// <summary>
        /// Differs from CCC_UpgradeCode in a single digit; keep the two apart when editing.
        /// </summary>
        private static string VAS_UpgradeCode = "8C78CA95-DC4D-4572-8B7E-BD6C754E7B81";
        private static string CLP_UpgradeCode = "06D94FFC-7369-4BE5-9C26-713753190AB3";
        private static string CWC_UpgradeCode = "53199939-80FF-4059-8CF6-9B22417D3D7D";
        private static string ULP_UpgradeCode = "77A01BCF-061F-4A19-865E-246814CE1744";

        public static string ToolFolder
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }
        /// <summary>
        /// Use this console app to modify a cached msi file so that it can be used
        /// to uninstall patches.
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            // Load reference assemblies.
            AppDomain.CurrentDomain.AssemblyResolve +=
            new ResolveEventHandler(delegate (object sender, ResolveEventArgs senderargs)
            {
                // Resolves dependency assemblies from resources embedded in this executable,
                // matched on the simple name plus ".dll" at the end of the resource name.
                // Returning null lets the normal load failure proceed.
                string EmbeddedResourceName = (new AssemblyName(senderargs.Name)).Name + ".dll";
                // Get the object that represents the assembly in which this method is called.
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                // Retrieve the name of the embedded resource.
                var resourceName = executingAssembly.GetManifestResourceNames().FirstOrDefault(rn => rn.EndsWith(EmbeddedResourceName));

                if (resourceName == null)
                    return null;

                using (Stream stream = executingAssembly.GetManifestResourceStream(resourceName))
                {
                    byte[] assemblyData = new byte[stream.Length];
                    stream.Read(assemblyData, 0, assemblyData.Length);
                    // An assembly loaded from a byte array has no file location on disk.
                    return Assembly.Load(assemblyData);
                }
            });

            // The resolver above must be registered before any MsiPackage method runs, because
            // those methods need the embedded installer libraries; Main itself names none of their
            // types.
            LogHelper.Info("-----------------------------------------------------------------------------------------");
            LogHelper.Info(string.Format("Starting from: {0}", ToolFolder));
            // build arg list
            argsDictionary = ArgsHelper.ArgsDictionary(args);
            // Must run before GetMSIFile, which reads argsDictionary.
            MsiPackage msifile = GetMSIFile();
            // An unresolved product or a missing file stops here, before any fix runs; Main
            // returns normally.
            if (string.IsNullOrWhiteSpace(msifile.FileName))
            {
                LogHelper.Error("Missing MSI file.");
                return;
            }
            LogHelper.Info(string.Format("Using MSI file: {0}", msifile.FileName));
            processCommandLine(msifile);
        }
        /// <summary>
        /// Product switches, each in a long and a short form, are checked in this fixed order, and
        /// only the first match is used. The first bare argument is taken as a file path only when
        /// no product switch is given. With neither, a package with an empty path is returned.
        /// </summary>
        private static MsiPackage GetMSIFile()
        {
            MsiPackage x = new MsiPackage("", "");
            if (argsDictionary.ContainsKey("ccureclient") || argsDictionary.ContainsKey("ccc"))
            {
                x = new MsiPackage(RegistryHelper.GetCachedInstaller(CCC_UpgradeCode), "CCURE Client");
            }
            else if (argsDictionary.ContainsKey("victorapplicationserver") || argsDictionary.ContainsKey("vas"))
            {
                x = new MsiPackage(RegistryHelper.GetCachedInstaller(VAS_UpgradeCode), "victor Application Server");
            }
            else if (argsDictionary.ContainsKey("ccurelanguagepack") || argsDictionary.ContainsKey("clp"))
            {
                x = new MsiPackage(RegistryHelper.GetCachedInstaller(CLP_UpgradeCode), "CCure Language Pack");
            }
            else if (argsDictionary.ContainsKey("ccurewebclient") || argsDictionary.ContainsKey("cwc"))
            {
                x = new MsiPackage(RegistryHelper.GetCachedInstaller(CWC_UpgradeCode), "CCure Web Client");
            }
            else if (argsDictionary.ContainsKey("unifiedlanguagepack") || argsDictionary.ContainsKey("ulp"))
            {
                x = new MsiPackage(RegistryHelper.GetCachedInstaller(ULP_UpgradeCode), "Unified Language Pack");
            }
            else if (argsDictionary.ContainsKey("param1"))
            {
                x = new MsiPackage(argsDictionary["param1"], "");
            }
            return x;
        }

        // Parameter1 = MSI file (full path)
        // FixRemoveFolders - "RemoveLeftoverFolders" custom action sometimes causes MSI to fail uninstalling
        // FixLPSQL - "crossfirelanguagepack" SQL script execution causes hang forever,  very first thing the installer does
        // Fixnet452 - "Net 4.5" launch condition preventing install on machines with 4.6.1 and later
        // FixUlpServices - Trying to start/stop CrossFire services during Language Pack install.
        private static void processCommandLine(MsiPackage msifile)
        {
            // The fixes are independent: they run in this order on the same file, each opening and
            // committing its own transaction, and any combination may be given.
            if (argsDictionary.ContainsKey("fixremovefolders"))
            {
                msifile.delCA_RemoveLeftoverFolders();
            }
            if (argsDictionary.ContainsKey("fixlpsql"))
            {
                msifile.stopCrossfireLanguagePackSQL();
            }
            if (argsDictionary.ContainsKey("fixnet452"))
            {
                msifile.FixDotNet45LaunchCondition();
            }
            if (argsDictionary.ContainsKey("fixulpservices"))
            {
                msifile.delCA_LanguagePackServices();
            }
        }
    }
}
