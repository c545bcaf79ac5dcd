/*
 * Patches and inspects XML configuration files under the product's install folder.
 * AddPOSConnectionStringToServerConfig reads the install location and SQL connection string from
 * the registry, and adds a named connection string to the server config if it is absent.
 * EnableSIPServerComponent and GetSIPServiceAppSettings both resolve the same component-framework
 * config from the install directory in ParamComponents.Parameters. The first forces the SIP
 * appSettings key to Enabled; the second only logs that key's value and whether two services are
 * running. Errors while reading or writing the files are caught and logged rather than thrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Dashboard.Models;

namespace Dashboard.Helpers
{
    public static class PatchHelper
    {
        /// <summary>
        /// This fix addresses the failure starting CCUREMobileServer by adding 
        /// AD.Enterprise.Server.DataServiceLayer.POS.DataServiceObjects connectionStrings 
        /// to the SoftwareHouse.CrossFire.Server.exe.config file.
        /// </summary>
        public static void AddPOSConnectionStringToServerConfig()
        {
            LogHelper.log("AddPOSConnectionStringToServerConfig ", "AddPOSConnectionStringToServerConfig: Beginning");

            try
            {
                // Both registry reads use the same Setup key; only the value name differs.
                string installPath = RegistryHelper.GetRegString
                        (@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", "InstallLocation");
                string crossfirePath = Path.Combine(installPath, "CrossFire");
                // If the install location is blank, no file is read or written, and only the
                // beginning and ending lines are logged.
                if (!String.IsNullOrWhiteSpace(installPath))
                {
                    string configFile = Path.Combine(crossfirePath, "SoftwareHouse.CrossFire.Server.exe.config");
                    var xmlDoc = new XmlDocument();
                    xmlDoc.Load(configFile);
                    //SQL Connection string is stored as ddatabaseServer;Trusted_Connection=yes;Catalog=ACVSCore
                    string sqlSrvConnectionString = RegistryHelper.GetRegString
                            (@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", "sqlConnString");
                    //replace the catalog key to ACVSCore, not master
                    if (sqlSrvConnectionString.Contains("Catalog=master"))
                    {
                        // A master catalog is replaced with ACVSCore; any other catalog passes
                        // through unchanged.
                        sqlSrvConnectionString = sqlSrvConnectionString.Replace("Catalog=master", "Catalog=ACVSCore");
                    }
                    // The entry is added only once. If an add element with this name already
                    // exists, the file is not saved, so running the patch again changes nothing.
                    if (!String.IsNullOrWhiteSpace(sqlSrvConnectionString)
                        && xmlDoc.SelectSingleNode("//connectionStrings/add[@name='AD.Enterprise.Server.DataServiceLayer.POS.DataServiceObjects']") == null)
                    {
                        XmlNode XMLnode = xmlDoc.CreateNode(XmlNodeType.Element, "add", "");
                        XmlAttribute nameAttribute = xmlDoc.CreateAttribute("name");
                        XmlAttribute connectionStringAttribute = xmlDoc.CreateAttribute("connectionString");
                        XmlAttribute providerNameAttribute = xmlDoc.CreateAttribute("providerName");
                        nameAttribute.Value = "AD.Enterprise.Server.DataServiceLayer.POS.DataServiceObjects";
                        connectionStringAttribute.Value = sqlSrvConnectionString;
                        providerNameAttribute.Value = "System.Data.SqlClient";
                        XMLnode.Attributes.Append(nameAttribute);
                        XMLnode.Attributes.Append(connectionStringAttribute);
                        XMLnode.Attributes.Append(providerNameAttribute);
                        // The new element goes after the last child of the first connectionStrings
                        // element. If the file has none, the lookup yields null, the resulting
                        // exception is logged and nothing is saved.
                        xmlDoc.GetElementsByTagName("connectionStrings")[0].InsertAfter(XMLnode, 
                                xmlDoc.GetElementsByTagName("connectionStrings")[0].LastChild);
                        xmlDoc.Save(configFile);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.log("AddPOSConnectionStringToServerConfig ", "AddPOSConnectionStringToServerConfig Exception : " + exp.Message);
            }

            LogHelper.log("AddPOSConnectionStringToServerConfig ", "AddPOSConnectionStringToServerConfig: Ending");
        }

        /// <summary>
        ///  This fix addresses the problems with Renvenor 13.2,13.3, and 13.4 on not showing the
        ///  SIP Ready and SIP Port device status.
        /// </summary>
        public static void EnableSIPServerComponent()
        {
            string file_path = @"Crossfire\\SoftwareHouse.CrossFire.ServerComponentFramework.exe.Config";
            string elementKey = "add";
            LogHelper.log("PatchHelper", "EnableSIPServerComponent");
            try
            {
                // First throws if the install-directory parameter is missing. The method then logs
                // the error and returns without touching any file.
                file_path = Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value, file_path);
            }
            catch(Exception ex)
            {
                LogHelper.log("PatchHelper:EnableSIPServerComponent", "Path to config file  Exception " + ex.Message);
                return;
            }
            LogHelper.log("PatchHelper:EnableSIPServerComponent", "Update file " + file_path);
            try
            {
                XDocument appConfig = XDocument.Load(file_path);               
                // The key is searched in any appSettings element under the root and matched on its
                // key attribute.
                XElement appSIPServerComponent = appConfig.Root.Descendants("appSettings")
                           .Descendants(elementKey)
                           .FirstOrDefault(n => (string)n.Attribute("key") == "TSP.Enterprise.Server.SIPServerComponent");

                if (appSIPServerComponent == null)
                {
                    LogHelper.logDebug("PatchHelper:EnableSIPServerComponent", "key=TSP.Enterprise.Server.SIPServerComponent not found in "+file_path+". Add element");
                    XElement addNode = new XElement(elementKey,
                            new XAttribute("key", "TSP.Enterprise.Server.SIPServerComponent"),
                            new XAttribute("value", "Enabled"));

                    // A missing key is added under configuration/appSettings, which must sit
                    // directly below the root. Otherwise the null reference is caught and logged,
                    // and nothing is saved.
                    appConfig.Element("configuration").Element("appSettings").Add(addNode);
                    LogHelper.logDebug("PatchHelper:EnableSIPServerComponent", "Added Element "+addNode.ToString());
                }
                else
                {
                    LogHelper.log("PatchHelper:EnableSIPServerComponent", "set key = TSP.Enterprise.Server.SIPServerComponent value to enabled");
                    // An existing key is overwritten whatever its current value, so both branches
                    // end with value="Enabled".
                    appSIPServerComponent.SetAttributeValue("value", "Enabled");
                }
                // The file is saved on both branches, even when the value was already Enabled.
                appConfig.Save(file_path);
                LogHelper.logDebug("PatchHelper:EnableSIPServerComponent", "Saved file " + file_path);
            }
            catch(Exception ex)
            {
                LogHelper.log("PatchHelper:EnableSIPServerComponent", " Exception " + ex.Message);
            }

        }

        /// <summary>
        /// Crestron SIP Ready and Crestron SIP Port will not appear in Device Status in UI if the key=TSP.Enterprise.Server.SIPServerComponent value is enabled
        /// If the key is there and value is disabled or if the key is their and running services are RenvenorESS or Crossfire then do nothing
        /// </summary>
        public static void GetSIPServiceAppSettings()
        {
            string file_path = @"Crossfire\SoftwareHouse.CrossFire.ServerComponentFramework.exe.Config";
            string elementKey = "add";
            try
            {
                // Same lookup as in EnableSIPServerComponent. On failure the method returns early,
                // so the service checks below are skipped as well.
                file_path = Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value, file_path);
            }
            catch (Exception ex)
            {
                LogHelper.logDebug("PatchHelper:GetSIPServiceAppSettings", "Path to config file  Exception " + ex.Message);
                return;
            }

            try
            {
                XDocument appConfig = XDocument.Load(file_path);
                XElement appSIPServerComponent = appConfig.Root.Descendants("appSettings")
                           .Descendants(elementKey)
                           .FirstOrDefault(n => (string)n.Attribute("key") == "TSP.Enterprise.Server.SIPServerComponent");

                if (appSIPServerComponent == null)
                {
                    LogHelper.logDebug("PatchHelper:GetSIPServiceAppSettings", "key=TSP.Enterprise.Server.SIPServerComponent not found in " + file_path);
                }
                else
                {
                    // The attribute is logged as its full text, for example value="Enabled". If
                    // the key has no value attribute, nothing follows the equals sign.
                    XAttribute value = appSIPServerComponent.Attribute("value");
                    LogHelper.logDebug("PatchHelper:GetSIPServiceAppSettings", "key=TSP.Enterprise.Server.SIPServerComponent : value = " + value);
                }
            }
            catch (Exception ex)
            {
                LogHelper.logDebug("PatchHelper:GetSIPServiceAppSettings", " Exception " + ex.Message);
            }

            // Runs after the file read whether or not that read succeeded, and logs the running
            // state of each named service.
            string[] serviceNames = new string[]
                {"CrossFire"
                , "RenvenorESS" };
            foreach (string name in serviceNames)
            {
                string serviceStatus = "Service " + name;
                if (ServiceStatusHelper.IsServiceRunning(name))
                {
                    serviceStatus = serviceStatus + " is running";
                }
                else
                {
                    serviceStatus = serviceStatus + " is not running";
                }
                LogHelper.logDebug("PatchHelper:GetSIPServiceAppSettings", serviceStatus);
            }

        }
    }
}
